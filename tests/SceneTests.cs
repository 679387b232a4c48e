/*
 * Checks the scene flow between TitleScene, MainScene and ClearScene, and the BGM and SE lines
 * printed along the way. Each test starts a scene with Host, drives frames or a button call, and
 * then reads the active scene's name or the captured output.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TitleLoopsItsBgmAndSpaceLoadsMainScene()
    {
        // Capturing the output from the start of the scene means the title BGM line printed at
        // startup is included.
        string printed = Play.Printed(() =>
        {
            Host.Start("TitleScene");
            Play.Frames(1, KeyCode.Space);
        });
        Assert.Matches("play Title on BGM .* loop", printed);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ClearSceneGoesBackToTitleBySpaceOrTheTitleButton()
    {
        Host.Start("ClearScene");
        Play.Frames(1, KeyCode.Space);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);

        // The scene is restarted so the button path starts from a fresh ClearScene. The load takes
        // effect on the frame after OnClickTitle.
        Host.Start("ClearScene");
        Object.FindObjectOfType<GotoPlayScene>().OnClickTitle();
        Play.Frames(1);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainSceneStopsTheBgmAndPlaysTheGameStartSe()
    {
        Host.Start("TitleScene");
        Play.Frames(1);
        // Only the Space frame is captured, so the expected stop and play lines must come from
        // that load, in that order.
        string printed = Play.Printed(() => Play.Frames(1, KeyCode.Space));
        Assert.Matches("stop Title on BGM\nplay SE_gameStart on SE ", printed);
    }

    [Fact]
    public void TestSoundKeysPlayTitleGameStartAndEachSeInTurn()
    {
        Host.Start("ClearScene");
        Play.Frames(1);
        // TestSound is switched on only after the scene's first frame has run.
        SoundManager.Instance.TestSound = true;
        string printed = Play.Printed(() =>
        {
            Play.Frames(1, KeyCode.Q);
            Play.Frames(1, KeyCode.E);
            Play.Frames(1, KeyCode.R);
            // The empty frame releases R, so the next press is a new one and plays the next SE in
            // turn.
            Play.Frames(1);
            Play.Frames(1, KeyCode.R);
        });
        // The anchors demand exactly these five lines from the five frames, with nothing else
        // printed.
        Assert.Matches("^play Title on BGM .*\nstop Title on BGM\nplay SE_gameStart on SE .*\n"
            + "play SE_doorNotOpen on SE .*\nplay SE_doorOpen on SE .*\n$", printed);
    }
}
