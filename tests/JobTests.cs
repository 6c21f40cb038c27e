/*
 * Drives the whole ShipwreckIsland scene through Scene's text commands and checks the one-line
 * status report, the captured log and the player's health events. Each test calls Scene.Start
 * first. Scene.Run takes commands such as look, press, release, move, wait and restart and returns
 * the reply. Scene.Output returns the log written while its action ran. Time advances in 0.02 s
 * steps, so the waits and times in these assertions are multiples of that step.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void SceneStartsLogsTheSpawnerAndAnswersStatus()
    {
        string log = Scene.Output(Scene.Start);
        Assert.Contains("Spawner started with settings", log);
        Assert.Contains("- Spawn locations count: (3)", log);
        // Right after Start, the clock already reads one 0.02 s step, and the player stands at its
        // spawn point, z -6.
        Assert.StartsWith("time 0.02 | position (0.00, 0.00, -6.00) | yaw 0.0 | pitch 0.0 | fov 60", Scene.Run("status"));
        // An unreadable command is answered with an error that quotes it, not with an exception.
        Assert.Equal("error: cannot read \"jump now\"", Scene.Run("jump now"));
    }

    [Fact]
    public void LookTurnsTheBodyAndPitchesTheCameraWithinLimits()
    {
        Scene.Start();
        // Each look unit is 15 degrees, and vertical input pitches the other way: 2 -1 gives yaw
        // 30 and pitch 15.
        Assert.Contains("yaw 30.0 | pitch 15.0", Scene.Run("look 2 -1", "status"));
        // Pitch 15 + 150 = 165 is held at the limit of 80.
        Assert.Contains("yaw 30.0 | pitch 80.0", Scene.Run("look 0 -10", "status"));
        // Yaw 30 - 15 = 15. Pitch 80 - 300 is held at -80.
        Assert.Contains("yaw 15.0 | pitch -80.0", Scene.Run("look -1 20", "status"));
    }

    [Fact]
    public void SprintWidensTheViewPushesTheCameraAndPutsThemBackAfterRelease()
    {
        Scene.Start();
        Vector3 camera = ShipwreckIsland.Camera.transform.position;
        // Sprinting widens the view from 60 to 70 and moves the camera 1 forward along z.
        Assert.Contains("fov 70 | speed lines on", Scene.Run("press Sprint", "status"));
        Assert.Equal(camera.z + 1, ShipwreckIsland.Camera.transform.position.z, 4);
        // After release, the wider view lasts through 0.08 s and is back to 60 at 0.1 s, with the
        // camera back where it was.
        Assert.Contains("fov 70", Scene.Run("release Sprint", "wait 0.08", "status"));
        Assert.Contains("fov 60", Scene.Run("wait 0.02", "status"));
        Assert.True(ShipwreckIsland.Camera.transform.position == camera);
    }

    [Fact]
    public void ChangeFilterTogglesTheFilter()
    {
        Scene.Start();
        Assert.Contains("filter on", Scene.Run("press ChangeFilter", "release ChangeFilter", "status"));
        Assert.Contains("filter off", Scene.Run("press ChangeFilter", "status"));
    }

    [Fact]
    public void HoldingAttackSwingsForDelaySecondsAtATime()
    {
        Scene.Start();
        // While Attack is held, a swing stays on through 0.5 s, is off for one 0.02 s step, then
        // starts again.
        Assert.Contains("attacking True", Scene.Run("press Attack", "wait 0.02", "status"));
        Assert.Contains("attacking True", Scene.Run("wait 0.48", "status"));
        Assert.Contains("attacking False", Scene.Run("wait 0.02", "status"));
        Assert.Contains("attacking True", Scene.Run("wait 0.02", "status"));
        Assert.Contains("attacking False", Scene.Run("release Attack", "wait 0.5", "status"));
    }

    [Fact]
    public void AmongTheSkeletonsThePlayerDiesAndThePanelShowsTheTimeSurvived()
    {
        Scene.Start();
        var events = new List<string>();
        HealthComponent health = ShipwreckIsland.Player.GetComponent<HealthComponent>();
        health.OnHealthUpdatedEvent.AddListener(amount => events.Add("hit " + amount));
        health.OnDeathEvent.AddListener(() => events.Add("death after " + (int)(Time.time - ShipwreckIsland.LoadTime)));
        // Among the skeletons the player lasts 23 whole seconds. On death, the cursor is unlocked
        // and shown.
        Assert.EndsWith("cursor None | Time survived: 23 seconds.", Scene.Run("wait 30", "status"));
        Assert.True(Cursor.visible);
        // The death is the 101st event, after 100 health updates.
        Assert.Equal(101, events.Count);
        Assert.Equal("death after 23", events[100]);
    }

    [Fact]
    public void RestartGivesAFreshScene()
    {
        Scene.Start();
        // restart is refused while the player is alive.
        Assert.Equal("error: the death panel is not showing", Scene.Run("restart"));
        ShipwreckIsland.Player.GetComponent<HealthComponent>().TakeDamage(100);
        Scene.Run("move 1 0", "wait 1", "restart", "wait 0.04");
        Assert.False(ShipwreckIsland.Player.GetComponent<HealthComponent>().IsDead());
        // The rebuilt scene matches a first start: clock, spawn position, one skeleton and a
        // locked cursor.
        Assert.Matches(@"^time 0\.02 \| position \(0\.00, 0\.00, -6\.00\) .* skeletons 1, .* cursor Locked$", Scene.Run("status"));
        Scene.Run("wait 2.5");
        ShipwreckIsland.Player.GetComponent<HealthComponent>().TakeDamage(100);
        // Time survived counts from the reload and drops the fraction, so about 2.5 s gives 2.
        Assert.EndsWith("Time survived: 2 seconds.", Scene.Run("status"));
    }
}
