using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerWalksTheWayItFacesTurnsRisesAndSinks()
    {
        Host.Start("MainScene");
        Transform player = GameObject.Find("Player").transform;
        Play.Frames(30, KeyCode.W);   // 1 s at 3 units/s
        Play.Frames(27, KeyCode.D);   // 0.9 s at 100 degrees/s: faces +x
        Play.Frames(30, KeyCode.W);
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
        // Walls around (10, 0, 5), on the road: left 2, right 3, forward 4 and back 39 away; none above.
        Wall(new Vector3(7.9f, 0, 5), new Vector3(0.2f, 2, 2));
        Wall(new Vector3(13.1f, 0, 5), new Vector3(0.2f, 2, 2));
        Wall(new Vector3(10, 0, 9.1f), new Vector3(2, 2, 0.2f));
        Wall(new Vector3(10, 0, -34.1f), new Vector3(2, 2, 0.2f));
        GameObject.Find("Player").transform.position = new Vector3(10, 0, 5);
        Assert.DoesNotContain("play", Play.Printed(() => Play.Frames(1)));
        string printed = Play.Printed(() => Play.Frames(15));
        Assert.Contains("on Down delay 0.0018 volume 1.00 at (10.00, -0.60, 5.00)", printed);
        Assert.Contains("on Left delay 0.0059 volume 1.00 at (8.00, 0.00, 5.00)", printed);
        Assert.Contains("on Right delay 0.0088 volume 1.00 at (13.00, 0.00, 5.00)", printed);
        Assert.Contains("on Forward delay 0.0118 volume 1.00 at (10.00, 0.00, 9.00)", printed);
        Assert.Contains("on Back delay 0.1146 volume 0.00 at (10.00, 0.00, -34.00)", printed);
        Assert.DoesNotContain("on Up", printed);
    }

    [Fact]
    public void InputFlagsHoldWhileHeldAndEscapeLocksTheMouseLookAngle()
    {
        Host.Start("MainScene");
        Play.Frames(1);
        InputController input = Object.FindObjectOfType<InputController>();
        input.SetDefaultCameraAngle(Vector3.zero, new Vector3(100, 100, 0));
        Frame(110, KeyCode.W, KeyCode.Mouse0);   // 10 px right at sensitivity 0.2: 2 degrees of yaw
        Assert.True(input.isInputUp && input.isLeftClick);
        Assert.Equal("(0.00, 2.00, 0.00)", input.mousePosition.ToString());
        Frame(120, KeyCode.W, KeyCode.Escape);
        Assert.True(input.isInputUp && !input.isLeftClick);
        Frame(130);
        Assert.False(input.isInputUp);
        Assert.Equal("(0.00, 2.00, 0.00)", input.mousePosition.ToString());
        Frame(140, KeyCode.Escape);
        Assert.Equal("(0.00, 8.00, 0.00)", input.mousePosition.ToString());
    }

    static void Frame(float mouseX, params KeyCode[] held) => Engine.Frame(1 / 30f, held, new Vector3(mouseX, 100, 0));

    static void Wall(Vector3 position, Vector3 size)
    {
        GameObject wall = new GameObject("Wall");
        wall.transform.position = position;
        wall.AddComponent<BoxCollider>().size = size;
    }
}
