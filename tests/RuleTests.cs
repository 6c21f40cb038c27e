/*
 * Checks rules on single objects rather than on the played scene. These cover HealthComponent's
 * damage, healing, death and resurrection as seen through its events, the CharacterStateWrapper
 * flag operations, the footprint cap kept in Globals, NearlyEqual's bounds, and GameManagerLite
 * outliving a scene reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Calls Awake directly before attaching listeners. Each event is recorded as text, and the
    /// death entry also notes IsDead at that moment.
    /// </summary>
    static HealthComponent Health(List<string> events)
    {
        HealthComponent health = new GameObject("Health").AddComponent<HealthComponent>();
        health.Awake();
        health.OnHealthUpdatedEvent.AddListener(amount => events.Add("updated " + amount));
        health.OnDeathEvent.AddListener(() => events.Add("death, dead " + health.IsDead()));
        health.OnResurrectEvent.AddListener(() => events.Add("resurrect"));
        return health;
    }

    [Fact]
    public void NegativeAmountsFlipBetweenDamageAndHealing()
    {
        var events = new List<string>();
        HealthComponent health = Health(events);
        Assert.False(health.TakeDamage(10));
        Assert.False(health.TakeDamage(-5));
        Assert.False(health.TakeDamage(0));
        health.Heal(0);
        health.Heal(-95);
        Assert.True(health.IsDead());
        // Health goes 100 - 10 + 5 - 95 = 0. Negative damage heals and negative healing damages,
        // each reported as a positive amount, and zero amounts send nothing.
        Assert.Equal(new[] { "updated 10", "updated 5", "updated 95", "death, dead True" }, events);
    }

    [Fact]
    public void HealthIsClampedBetweenZeroAndTheMaximum()
    {
        var events = new List<string>();
        HealthComponent health = Health(events);
        health.TakeDamage(5);
        health.Heal(10);
        Assert.False(health.TakeDamage(99));
        Assert.True(health.TakeDamage(30));
        // 95 + 10 is held at 100, so 99 leaves 1 and 30 kills. The events still carry the amounts
        // passed in.
        Assert.Equal(new[] { "updated 5", "updated 10", "updated 99", "updated 30", "death, dead True" }, events);
    }

    [Fact]
    public void TheDeadTakeNothingUntilResurrected()
    {
        var events = new List<string>();
        HealthComponent health = Health(events);
        health.TakeDamage(100);
        // Damage on the dead returns true and sends no event, and the heal that follows sends none
        // either.
        Assert.True(health.TakeDamage(1));
        health.Heal(5);
        health.Resurrect(1);
        Assert.False(health.IsDead());
        // Resurrect(1) leaves one point, so a single point of damage kills again.
        Assert.True(health.TakeDamage(1));
        Assert.Equal(new[] { "updated 100", "death, dead True", "resurrect", "updated 1", "death, dead True" }, events);
    }

    [Fact]
    public void CharacterStateFlagsCombineAndClear()
    {
        var state = new CharacterStateWrapper();
        state.AddState(ECharacterState.Walking | ECharacterState.OnGround);
        // Walking counts as Moving here, so the combined check holds without Moving being added.
        Assert.True(state.HasAllState(ECharacterState.Moving | ECharacterState.OnGround));
        Assert.False(state.HasAllState(ECharacterState.Walking | ECharacterState.Falling));
        Assert.True(state.HasAnyState(ECharacterState.Walking | ECharacterState.Falling));
        state.RemoveState(ECharacterState.Walking);
        Assert.True(state.NotHasAnyState(ECharacterState.Walking | ECharacterState.Falling));
        // The toggle clears OnGround and sets Jumping, and the result is expected to equal Flying.
        state.ReverseState(ECharacterState.OnGround | ECharacterState.Jumping);
        Assert.Equal(ECharacterState.Flying, state.GetAllStates());
        state.SetState(ECharacterState.None);
        Assert.False(state.HasAnyState(ECharacterState.Flying));
    }

    [Fact]
    public void FootprintsOverTheCapDestroyTheOldest()
    {
        Globals.Init();
        Globals.FootstepDecalProjectorMax = 2;
        // The cap is static and shared, so it is put back to 50 for later tests.
        try
        {
            GameObject oldest = new GameObject("1"), middle = new GameObject("2"), newest = new GameObject("3");
            Globals.AddFootprint(oldest);
            Globals.AddFootprint(middle);
            Globals.AddFootprint(newest);
            // The oldest is still there until the next step; the cap removes it with a destroy
            // that takes effect then.
            Assert.True(oldest);
            Engine.Step();
            Assert.False(oldest);
            Assert.True(middle && newest);
        }
        finally { Globals.FootstepDecalProjectorMax = 50; }
    }

    [Fact]
    public void NearlyEqualExcludesBothBounds()
    {
        // The default tolerance accepts a difference of 0.0000005.
        Assert.True(1f.NearlyEqual(1.0000005f));
        Assert.True(0.3f.NearlyEqual(0.5f, 0.25f));
        // A difference of exactly the tolerance, 0.25 either way, does not count as nearly equal.
        Assert.False(0.25f.NearlyEqual(0.5f, 0.25f));
        Assert.False(0.75f.NearlyEqual(0.5f, 0.25f));
    }

    [Fact]
    public void TheManagerOutlivesTheReloadWhileTheRestIsRebuilt()
    {
        Scene.Clear();
        SceneManager.AddScene("ShipwreckIsland", () => new GameObject("Rock"));
        GameManagerLite manager = new GameObject("GameManager").AddComponent<GameManagerLite>();
        GameObject rock = new GameObject("Rock");
        Engine.Step();
        manager.RestartGame();
        // The reload happens as this step's frame ends. The old Rock goes, the registered builder
        // makes one new Rock, and the manager survives.
        Engine.Step();
        Assert.True(manager);
        Assert.False(rock);
        Assert.Single(Object.FindObjectsOfType<GameObject>(), go => go.name == "Rock");
    }
}
