/*
 * Drives MainScene through Host and Play to check the enemies' patrol, catching the player and
 * sight. Each test starts the scene and runs frames first, so the enemies have started before they
 * are read or moved. A catch is detected from the printed output, where it shows as the caught
 * sound effect being played.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// The player is expected back here after a catch, the same cell where MapTests expects the
    /// StartGoal piece at (5, 0, 5).
    /// </summary>
    static readonly Vector3 StartPos = new Vector3(5, 0, 5);

    // MainScene once its enemies have started: the first enemy faces +z, the player offset from it.
    static Enemy FirstEnemyFacing(Vector3 playerOffset)
    {
        Host.Start("MainScene");
        Play.Frames(2);
        Enemy enemy = Object.FindObjectOfType<Enemy>();
        // Turning the enemy to face +z means a positive z offset puts the player in front of it
        // and a negative one behind it.
        enemy.transform.rotation = Quaternion.identity;
        GameObject.Find("Player").transform.position = enemy.transform.position + playerOffset;
        return enemy;
    }

    [Fact]
    public void EnemiesPatrolTheirWaypointsInALoop()
    {
        Host.Start("MainScene");
        Play.Frames(2);
        Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
        // Each route lists the waypoints an enemy should reach after its spawn point, ending back
        // at that spawn point: enemy 0 goes from (15, 0, 25) to (25, 0, 25) and back. The indexing
        // relies on FindObjectsOfType returning the enemies in this order.
        Vector3[][] routes =
        {
            new[] { new Vector3(25, 0, 25), new Vector3(15, 0, 25) },
            new[] { new Vector3(15, 0, 5), new Vector3(25, 0, 5) },
        };
        int[] reached = new int[2];
        // 600 frames at 1/30 s each give the enemies 20 seconds.
        for (int frame = 0; frame < 600; frame++)
        {
            Play.Frames(1);
            for (int e = 0; e < 2; e++)
            {
                // Only the next waypoint in order counts, within 0.5 units. Stopping at 2 keeps
                // the index inside the route.
                if (reached[e] < 2 && Vector3.Distance(enemies[e].transform.position, routes[e][reached[e]]) < 0.5f)
                {
                    reached[e]++;
                }
            }
        }
        Assert.Equal(new[] { 2, 2 }, reached);
    }

    [Fact]
    public void CaughtPlayerIsSentToStartPosAndTheEnemyBackToItsStart()
    {
        Enemy enemy = FirstEnemyFacing(new Vector3(0, 0, 4));
        Transform player = GameObject.Find("Player").transform;
        // The player is 4 units straight ahead with no wall and the default level, so the catch
        // shows up in the very next frame.
        Assert.Contains("play SE_EnemyCaughtMe on SE", Play.Printed(() => Play.Frames(1)));
        // The reset gets up to 60 frames (2 s), and the loop stops early once the player stands on
        // StartPos.
        for (int frame = 0; frame < 60 && player.position != StartPos; frame++)
        {
            Play.Frames(1);
        }
        Assert.Equal(StartPos, player.position);
        // (15, 0, 25) is this enemy's first waypoint.
        Assert.True(Vector3.Distance(new Vector3(15, 0, 25), enemy.transform.position) < 0.2f);
    }

    /// <summary>
    /// Each row gives the player's offset, the view level, whether to wall the gap and whether a
    /// catch is expected. From rows three and four, 8 units is past level 1's range but inside
    /// level 3's.
    /// </summary>
    [Theory]
    [InlineData(0, 4, 1, true, false)]    // behind a wall
    [InlineData(0, -4, 1, false, false)]  // outside the view cone
    [InlineData(0, 8, 1, false, false)]   // beyond level 1's range
    [InlineData(0, 8, 3, false, true)]    // within level 3's
    public void SightNeedsTheLevelsRangeTheConeAndNoWallBetween(float x, float z, int level, bool wall, bool caught)
    {
        Enemy enemy = FirstEnemyFacing(new Vector3(x, 0, z));
        SingletonMonoBehaviour<InspectionGameManager>.Instance.enemyViewLevel = level;
        if (wall)
        {
            // The wall sits halfway along z between the enemy and the player. It is 4 wide and
            // thin in depth, so it crosses the line of sight.
            Play.Wall(enemy.transform.position + new Vector3(0, 0, z / 2), new Vector3(4, 2, 0.2f));
        }
        Assert.Equal(caught, Play.Printed(() => Play.Frames(1)).Contains("SE_EnemyCaughtMe"));
    }
}
