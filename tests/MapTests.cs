/*
 * Checks how MainScene builds its maze, items and enemies from text assets, read through the
 * printed "spawn" lines with their positions and yaw. Grid cells are 5 units apart: column x and
 * row y land at (5x, 0, 5y), so row 2, column 4 gives (20, 0, 10). One test replaces mapText and
 * notEntryText through Engine.Set after the scene starts. The build then happens on the first
 * frame, so it reads the replaced grids.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MapTests
{
    static string MainSceneFirstFrame() => Play.Printed(() =>
    {
        Host.Start("MainScene");
        Play.Frames(1);
    });

    [Fact]
    public void MazeIsBuiltFromTheMapAndNotEntryTexts()
    {
        string printed = MainSceneFirstFrame();
        // The regex counts only the road piece names directly followed by "(", so item and enemy
        // spawns are left out.
        Assert.Equal(23, Regex.Matches(printed, @"spawn (DeadEnd|Straight|Corner|T|Cross|StartGoal|Door)\(").Count);
        Assert.Contains("spawn StartGoal(Clone) at (5.00, 0.00, 5.00) yaw 90", printed);
        // notEntry closes the up side of (6, 5): a dead end, not a corner.
        Assert.Contains("spawn DeadEnd(Clone) at (30.00, 0.00, 25.00) yaw 270", printed);
    }

    [Fact]
    public void MapPiecesArePickedAndTurnedByTheirOpenSides()
    {
        Host.Start("MainScene");
        MapSystem map = GameObject.Find("Map").GetComponent<MapSystem>();
        // Replacing the texts before any frame has run means the build on the next frame uses
        // these grids instead of the scene's own.
        Engine.Set(map, "mapText", Grid("0", "2,1,1,1", "0,1,0,1", "1,1,1,1,4,1,0,1", "0,3"));
        // Every cell is -1 except column 1 of row 2, which is the cell where the Cross piece is
        // expected.
        Engine.Set(map, "notEntryText", Grid("-1", "-1", "-1,0"));
        string printed = Play.Printed(() => Play.Frames(1));
        foreach (string piece in new[]
        {
            "StartGoal(Clone) at (0.00, 0.00, 0.00) yaw 90",
            "T(Clone) at (5.00, 0.00, 0.00) yaw 0",
            "Straight(Clone) at (10.00, 0.00, 0.00) yaw 0",
            "Corner(Clone) at (15.00, 0.00, 0.00) yaw 0",
            "DeadEnd(Clone) at (5.00, 0.00, 5.00) yaw 180",
            "Straight(Clone) at (15.00, 0.00, 5.00) yaw 90",
            "DeadEnd(Clone) at (0.00, 0.00, 10.00) yaw 90",
            "Cross(Clone) at (5.00, 0.00, 10.00) yaw 0",
            "T(Clone) at (15.00, 0.00, 10.00) yaw 180",
            "Door(Clone) at (20.00, 0.00, 10.00) yaw 270",
            "StartGoal(Clone) at (5.00, 0.00, 15.00) yaw 0",
        })
        {
            // The trailing "\n" makes each yaw match exactly, so an expected "yaw 9" could not
            // match a printed "yaw 90".
            Assert.Contains("spawn " + piece + "\n", printed);
        }
        // At least one cell of this grid is expected to make the build print its CreateRoad error,
        // alongside the pieces it does spawn.
        Assert.Contains("CreateRoadエラー", printed);
    }

    [Fact]
    public void ItemsArePlacedFromTheItemText()
    {
        string printed = MainSceneFirstFrame();
        Assert.Contains("spawn Key1(Clone) at (5.00, 0.00, 15.00)", printed);
        Assert.Contains("spawn Stone(Clone) at (15.00, 0.00, 15.00)", printed);
        Assert.Contains("spawn Key0(Clone) at (30.00, 0.00, 20.00)", printed);
    }

    [Fact]
    public void EnemiesSpawnAtTheirFirstWaypointAfterTheBake()
    {
        // Both enemy spawns must follow the bake line directly and in this order, each at its
        // first waypoint with yaw 0.
        Assert.Contains("NavMesh baked\nspawn Enemy(Clone) at (15.00, 0.00, 25.00) yaw 0\n"
            + "spawn Enemy(Clone) at (25.00, 0.00, 5.00) yaw 0\n", MainSceneFirstFrame());
    }

    // An 8 x 8 map text: the rows given, each padded with fill.
    static TextAsset Grid(string fill, params string[] rows) => new TextAsset(string.Join("\n", Enumerable.Range(0, 8).Select(y =>
        string.Join(",", (y < rows.Length ? rows[y].Split(',') : new string[0]).Concat(Enumerable.Repeat(fill, 8)).Take(8)))));
}
