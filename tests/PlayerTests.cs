/*
 * Checks the player's movement, its footstep echoes and the InputController's flags and mouse-look
 * angle. Each test feeds Engine frames of 1/30 s with held keys and, in the input test, a mouse
 * position.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerWalksTheWayItFacesTurnsRisesAndSinks()
    {
        Host.Start("MainScene");
        Transform player = GameObject.Find("Player").transform;
        // Starting from (5, 0, 5), this walk adds 3 on z and the later one adds 3 on x, giving x
        // and z of 8.
        Play.Frames(30, KeyCode.W);   // 1 s at 3 units/s
        // 27 frames of 1/30 s at 100 degrees/s turn the player 90 degrees.
        Play.Frames(27, KeyCode.D);   // 0.9 s at 100 degrees/s: faces +x
        Play.Frames(30, KeyCode.W);
        // Together these three one-frame presses must leave a net rise of 0.5, which is 15 units/s
        // for 1/30 s.
        Play.Frames(1, KeyCode.Q);    // each press: 15 units/s for one frame
        Play.Frames(1, KeyCode.Space);
        Play.Frames(1, KeyCode.E);
        Assert.Equal("(8.00, 0.50, 8.00)", player.position.ToString());
    }

    [Fact]
    public void FootstepsEchoOffEachWallPlacedAndDelayedByItsDistance()
    {
        Host.Start("MainScene");
        Play.Frames(1);
        // Walls around (10, 0, 5), on the road: left 38, right 38.3, forward 38.6, back 39 and up 38.8 away.
        Play.Wall(new Vector3(-28.1f, 0, 5), new Vector3(0.2f, 2, 2));
        Play.Wall(new Vector3(48.4f, 0, 5), new Vector3(0.2f, 2, 2));
        Play.Wall(new Vector3(10, 0, 43.7f), new Vector3(2, 2, 0.2f));
        Play.Wall(new Vector3(10, 0, -34.1f), new Vector3(2, 2, 0.2f));
        Play.Wall(new Vector3(10, 38.9f, 5), new Vector3(2, 0.2f, 2));
        GameObject.Find("Player").transform.position = new Vector3(10, 0, 5);
        // The first frame at the new spot plays nothing, so an echo is only expected once a step
        // is taken.
        Assert.DoesNotContain("play", Play.Printed(() => Play.Frames(1)));
        // Within 15 frames (0.5 s) a footstep must play, with an echo for each direction.
        string printed = Play.Printed(() => Play.Frames(15));
        // Each expected echo point is the wall face nearest the player. For example, the left wall
        // is centred at -28.1 and 0.2 thick, so it is hit at -28.0; Down is hit 0.6 below the
        // player. The delays grow with distance, and the volumes fall as distance grows, down to 0
        // at 39 units.
        Assert.Contains("on Down delay 0.0018 volume 1.00 at (10.00, -0.60, 5.00)", printed);
        Assert.Contains("on Left delay 0.1117 volume 0.90 at (-28.00, 0.00, 5.00)", printed);
        Assert.Contains("on Right delay 0.1126 volume 0.69 at (48.30, 0.00, 5.00)", printed);
        Assert.Contains("on Forward delay 0.1134 volume 0.44 at (10.00, 0.00, 43.60)", printed);
        Assert.Contains("on Back delay 0.1146 volume 0.00 at (10.00, 0.00, -34.00)", printed);
        Assert.Contains("on Up delay 0.1140 volume 0.24 at (10.00, 38.80, 5.00)", printed);
    }

    [Fact]
    public void InputFlagsHoldWhileHeldAndEscapeLocksTheMouseLookAngle()
    {
        Host.Start("MainScene");
        Play.Frames(1);
        InputController input = Object.FindObjectOfType<InputController>();
        // Sets a zero starting angle with the mouse reference at (100, 100). Every yaw below is
        // measured from that x of 100.
        input.SetDefaultCameraAngle(Vector3.zero, new Vector3(100, 100, 0));
        Frame(110, KeyCode.W, KeyCode.Mouse0);   // 10 px right at sensitivity 0.2: 2 degrees of yaw
        Assert.True(input.isInputUp && input.isLeftClick);
        Assert.Equal("(0.00, 2.00, 0.00)", input.mousePosition.ToString());
        // Mouse0 is no longer held, so the click flag drops while W keeps isInputUp set.
        Frame(120, KeyCode.W, KeyCode.Escape);
        Assert.True(input.isInputUp && !input.isLeftClick);
        // The mouse has moved to 130, but the angle stays at 2 because Escape locked mouse look.
        Frame(130);
        Assert.False(input.isInputUp);
        Assert.Equal("(0.00, 2.00, 0.00)", input.mousePosition.ToString());
        Frame(140, KeyCode.Escape);
        // A second Escape unlocks mouse look. The yaw is then (140 - 100) * 0.2 = 8, counted from
        // the original reference and not from where the lock began.
        Assert.Equal("(0.00, 8.00, 0.00)", input.mousePosition.ToString());
    }

    /// <summary>
    /// Runs one 1/30 s frame with the mouse at (mouseX, 100) and the given keys held.
    /// </summary>
    static void Frame(float mouseX, params KeyCode[] held) => Engine.Frame(1 / 30f, held, new Vector3(mouseX, 100, 0));
}
