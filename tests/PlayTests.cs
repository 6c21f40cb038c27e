/*
 * Plays the ShipwreckIsland scene through Scene.Run commands and checks walking, footprints,
 * jumping and landing, attacks and the skeletons the spawner sends. Most checks read the status
 * line; some read objects directly. Positions move in 0.02 s steps, so each distance in an
 * assertion is a speed times whole steps. Look input turns 15 degrees per unit, which is why look
 * 6 0 ends at yaw 90.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class PlayTests
{
    [Fact]
    public void WalkingFollowsTheFacingAndComesToRest()
    {
        Scene.Start();
        // Walking covers 3 units a second but shows one step less, 2.94 = 3 × 0.98. The missing
        // 0.06 is made up after input stops, giving 3.00.
        Assert.Contains("position (2.94, 0.00, -6.00)", Scene.Run("move 1 0", "wait 1", "status"));
        Assert.Contains("position (3.00, 0.00, -6.00)", Scene.Run("move 0 0", "wait 0.5", "status"));
        // After turning to yaw 90, move 0 1 walks along +x: 3.00 plus the same 2.94 gives 5.94.
        Assert.Contains("position (5.94, 0.00, -6.00) | yaw 90.0", Scene.Run("look 6 0", "move 0 1", "wait 1", "status"));
        // Sprint doubles the pace: one second adds 6, from 5.94 to 11.94.
        Assert.Contains("position (11.94, 0.00, -6.00)", Scene.Run("press Sprint", "wait 1", "status"));
        Assert.True(ShipwreckIsland.SpeedLines.transform.position == ShipwreckIsland.Player.transform.position);
    }

    [Fact]
    public void WalkingLaysFootprintsThatFade()
    {
        Scene.Start();
        Assert.Contains("footprints 5 |", Scene.Run("move 0 1", "wait 1.5", "status"));
        DecalProjector newest = Object.FindObjectsOfType<DecalProjector>().Last();
        Scene.Run("move 0 0", "wait 1.5");
        // The newest print is about half faded 1.5 s after walking stops, and all prints are gone
        // 1.6 s later.
        Assert.Equal(0.5f, newest.material.GetFloat("_Opacity"), 1);
        Assert.Contains("footprints 0", Scene.Run("wait 1.6", "status"));
    }

    [Fact]
    public void FootprintsAlternateSidesAtTheirSpacing()
    {
        Scene.Start();
        // The next print comes once it would lie a unit (DistanceBetweenFootprints) from the last.
        Scene.Run("move 0 1", "wait 0.36");
        DecalProjector[] prints = Object.FindObjectsOfType<DecalProjector>();
        Assert.Equal("LeftFootprint", Assert.Single(prints).material.name);
        // The first, left print lies 0.15 to the left of the path.
        Assert.True(prints[0].transform.position == new Vector3(-0.15f, 0, -5.25f));
        Scene.Run("wait 0.02");
        prints = Object.FindObjectsOfType<DecalProjector>();
        Assert.Equal(new[] { "LeftFootprint", "RightFootprint" }, prints.Select(p => p.material.name));
        // Each step moves 0.06, so a print at -4.29 would lie only 0.96 from -5.25. The first spot
        // at least a unit away is -4.23, and the right print sits 0.15 to the other side.
        Assert.True(prints[1].transform.position == new Vector3(0.15f, 0, -4.23f));
    }

    [Fact]
    public void JumpLiftsFromTheGroundOnlyAndLandingTakesTheGroundColour()
    {
        Scene.Start();
        Rigidbody body = ShipwreckIsland.Player.GetComponent<Rigidbody>();
        // The player lands once at start, on ground coloured (0.30, 0.60, 0.20).
        Assert.Contains("landing effect played 1, colour (0.30, 0.60, 0.20)", Scene.Run("status"));
        Scene.Run("press Jump", "release Jump", "wait 0.3");
        float rising = body.linearVelocity.y;
        Scene.Run("press Jump", "release Jump");
        // A press in mid-air, 0.3 s after lifting off, leaves the velocity unchanged.
        Assert.Equal(rising, body.linearVelocity.y);
        Assert.Contains("position (0.00, 0.00, -6.00) | yaw 0.0 | pitch 0.0 | fov 60 | speed lines off | landing effect played 2",
            Scene.Run("wait 1", "status"));
        // The ground probe reaches 0.3 below the pivot, so a second press just after lifting off counts.
        Scene.Run("press Jump", "release Jump", "wait 0.02", "press Jump", "release Jump");
        // Both presses count: two impulses of 5 each, less one 0.02 s step of gravity, give 10 -
        // 0.1962 = 9.8038.
        Assert.Equal(2 * 5 - 9.81f * 0.02f, body.linearVelocity.y, 3);
        // Moving, the jump heads where the camera faces; here the landing is on sand.
        Scene.Run("wait 2.5", "move -1 0", "wait 1", "press Jump", "release Jump");
        // The leftward move input gives the jump an x velocity of -4.
        Assert.Equal(-4, body.linearVelocity.x, 3);
        // Landings 3 and 4 are the double jump's and this one's, and the colour is now the sand's.
        Assert.Contains("landing effect played 4, colour (0.76, 0.70, 0.50)", Scene.Run("move 0 0", "wait 1.5", "status"));
        // A collider with no renderer plays no effect, and throws nothing.
        var plank = new GameObject("Plank");
        plank.transform.localPosition = new Vector3(0, 0.5f, -9);
        plank.AddComponent<BoxCollider>();
        ShipwreckIsland.Player.transform.position = new Vector3(0, 2, -9);
        Assert.Equal("", Scene.Output(() => Scene.Run("wait 1")));
        // The plank's box spans y 0 to 1, so the player comes to rest with its pivot at 1.00, and
        // the landing count stays at 4.
        Assert.Matches(@"position \(0\.00, 1\.00, -9\.00\) .* landing effect played 4,", Scene.Run("status"));
    }

    [Fact]
    public void AttackDamagesWhatIsInTheTriggerAfterADelayThenCoolsDown()
    {
        Scene.Start();
        var hits = new List<string>();
        foreach ((string name, float z) in new[] { ("front", -4.8f), ("behind", -8f) })
        {
            var target = new GameObject(name);
            target.transform.localPosition = new Vector3(0, 1, z);
            target.AddComponent<BoxCollider>();
            target.AddComponent<HealthComponent>().OnHealthUpdatedEvent.AddListener(amount => hits.Add(name + " " + amount));
        }
        // The targets stand 1.2 in front of the player and 2 behind it. No hit lands within 0.74 s
        // of the first press.
        Scene.Run("wait 0.02", "press Attack", "release Attack", "wait 0.74");
        Assert.Empty(hits);
        Scene.Run("wait 0.02", "press Attack", "release Attack", "wait 1");
        // By now the front target has taken one hit of 1, and the one behind has taken none.
        Assert.Equal(new[] { "front 1" }, hits);
        Scene.Run("press Attack", "release Attack", "wait 0.76");
        // A later press hits the front target again within 0.76 s.
        Assert.Equal(new[] { "front 1", "front 1" }, hits);
    }

    [Fact]
    public void SpawnerSendsSkeletonsFromTheGroundAfterThePlayer()
    {
        Scene.Start();
        // One skeleton exists from the start, 18 from the player, and two more come within 2 s.
        Assert.Contains("skeletons 1, nearest 18.00", Scene.Run("status"));
        Assert.Contains("skeletons 3", Scene.Run("wait 2", "status"));
        Assert.All(Object.FindObjectsOfType<Skeleton>(), s => Assert.Equal(0, s.transform.position.y));
        // After 5.5 s there are six skeletons, and the nearest has stopped 0.5 away.
        Assert.Contains("skeletons 6, nearest 0.50", Scene.Run("wait 3.5", "status"));
    }

    [Fact]
    public void SkeletonHitsOnContactEveryTwoSecondsAndDissolvesWhenKilled()
    {
        Scene.Start();
        // The spawner is removed, so only the first skeleton reaches the player.
        Object.Destroy(Object.FindObjectsOfType<SimpleSpawner>()[0].gameObject);
        var hits = new List<float>();
        ShipwreckIsland.Player.GetComponent<HealthComponent>().OnHealthUpdatedEvent.AddListener(amount => hits.Add(Time.time));
        Skeleton skeleton = Object.FindObjectsOfType<Skeleton>()[0];
        Assert.Contains("nearest 0.50", Scene.Run("wait 9", "status"));
        Assert.Equal(3, hits.Count);
        // Hits come 2 s apart. The gaps are rounded to hundredths because Time.time is a sum of
        // 0.02 s steps.
        Assert.Equal(new[] { 2f, 2f }, new[] { hits[1] - hits[0], hits[2] - hits[1] }.Select(d => (float)System.Math.Round(d, 2)));
        // Out of contact and back, still in reach, the one loop starts again: 3 more hits in 5 s.
        Scene.Run("press Sprint", "move 0 -1", "wait 0.3", "move 0 0", "release Sprint", "wait 5");
        Assert.Equal(6, hits.Count);
        // Three damage kills the skeleton. It stops where it stands, dithers toward 1.5 within 0.5
        // s, and is gone 1.02 s after the kill.
        skeleton.GetComponent<HealthComponent>().TakeDamage(3);
        Vector3 stopped = skeleton.transform.position;
        Scene.Run("wait 0.5");
        Assert.True(skeleton.transform.position == stopped);
        Assert.Equal(1.5f, skeleton.GetComponent<SkinnedMeshRenderer>().material.GetFloat("_Dither"), 1);
        Assert.Contains("skeletons 0", Scene.Run("wait 0.52", "status"));
    }
}
