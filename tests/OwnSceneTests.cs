/*
 * Builds small scenes by hand to check single components and rules. Each test starts with
 * Scene.Clear and adds objects and components itself. ShipwreckIsland.Set fills a component's
 * fields by name, and Engine.Step or a Scene.Run wait advances time. Existence is checked through
 * Unity-style truth tests on objects, which turn false once an object is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using Xunit;
using Object = UnityEngine.Object;

// Components that the ShipwreckIsland scene doesn't hold, or rules best seen on a small scene.
public class OwnSceneTests
{
    static GameObject Prefab(bool withHealth)
    {
        // The template stays inactive. With withHealth false it lacks the HealthComponent the
        // spawner requires.
        var prefab = new GameObject("Thing");
        prefab.SetActive(false);
        if (withHealth) prefab.AddComponent<HealthComponent>();
        return prefab;
    }

    static int Things() => Array.FindAll(Object.FindObjectsOfType<GameObject>(), go => go.name == "Thing").Length;

    [Fact]
    public void SpawnerStopsAtItsCapAndRefillsAFreedPlace()
    {
        Scene.Clear();
        ShipwreckIsland.Set(new GameObject("Spawner").AddComponent<SimpleSpawner>(), ("MySpawnPositionsContainer", new GameObject("Points")),
            ("ObjectToSpawn", Prefab(true)), ("PlayerObject", new GameObject("Player")), ("MaxObjectsInScene", 2));
        // Over 3 s the spawner reaches its cap of 2 and stops.
        Scene.Run("wait 3");
        Assert.Equal(2, Things());
        Object.FindObjectsOfType<HealthComponent>()[0].TakeDamage(100);
        Scene.Run("wait 1");
        // The count is three, not two: a second after the kill, the dead thing is still counted by
        // name, yet its place has already been refilled.
        Assert.Equal(3, Things());
    }

    [Theory]
    [InlineData("MySpawnPositionsContainer", "SpawnPosition container not found.")]
    [InlineData("PlayerObject", "Player object not registered.")]
    [InlineData("ObjectToSpawn", "ERROR: Not object to spawn")]
    [InlineData("HealthComponent", "ERROR: HealthComponent not found on object to spawn")]
    public void SpawnerWithoutWhatItNeedsLogsAndSpawnsNothing(string missing, string log)
    {
        Scene.Clear();
        SimpleSpawner spawner = new GameObject("Spawner").AddComponent<SimpleSpawner>();
        ShipwreckIsland.Set(spawner, ("MySpawnPositionsContainer", new GameObject("Points")), ("PlayerObject", new GameObject("Player")),
            ("ObjectToSpawn", Prefab(missing != "HealthComponent")));
        // Clearing one of the three fields, or giving a template without HealthComponent, must log
        // exactly one line and spawn nothing within 2 s.
        if (missing != "HealthComponent") ShipwreckIsland.Set(spawner, (missing, null));
        Assert.Equal(log + Environment.NewLine, Scene.Output(() => Scene.Run("wait 2")));
        Assert.Equal(0, Things());
    }

    // Seed 11 rolls 0.47, in the middle third.
    [Theory]
    [InlineData(1f, "First")]
    [InlineData(1f / 3, "Middle")]
    [InlineData(-1f, "Last")]
    public void SkeletonTakesTheMeshWhoseShareHoldsTheRollElseTheLast(float probability, string mesh)
    {
        Scene.Clear();
        UnityEngine.Random.InitState(11);
        var go = new GameObject("Skeleton");
        SkinnedMeshRenderer renderer = go.AddComponent<SkinnedMeshRenderer>();
        // Shares add up in list order. With 1 each, First's share already covers 0.47. With 1/3
        // each, First ends at 0.33 and Middle at 0.67, so Middle holds the roll. With -1, no
        // running total reaches the roll, and Last is the fallback.
        var meshes = new SerializedDictionary<Mesh, float> { { new Mesh { name = "First" }, probability }, { new Mesh { name = "Middle" }, probability },
            { new Mesh { name = "Last" }, probability } };
        ShipwreckIsland.Set(go.AddComponent<Skeleton>(), ("MeshProbabilities", meshes), ("MyMeshRenderer", renderer),
            ("MyNavMeshAgent", go.AddComponent<NavMeshAgent>()), ("MyHealthComponent", go.AddComponent<HealthComponent>()));
        // A single step is enough for the mesh to be chosen.
        Engine.Step();
        Assert.Equal(mesh, renderer.sharedMesh.name);
    }

    [Fact]
    public void HitboxDestroysEnemiesThatEnterIt()
    {
        Scene.Clear();
        var hitbox = new GameObject("Hitbox");
        hitbox.AddComponent<BoxCollider>().isTrigger = true;
        hitbox.AddComponent<Hitbox>();
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        enemy.AddComponent<BoxCollider>();
        var friend = new GameObject("Friend");
        friend.AddComponent<BoxCollider>();
        // All three boxes sit at the origin, so one step brings both objects into the trigger.
        // Only the one tagged Enemy is destroyed.
        Engine.Step();
        Assert.False(enemy);
        Assert.True(friend);
    }

    [Fact]
    public void LifetimesEndTheirObjects()
    {
        Scene.Clear();
        var brief = new GameObject("Brief");
        brief.AddComponent<Lifetime>();
        var fading = new GameObject("Fading");
        Renderer renderer = fading.AddComponent<Renderer>();
        Material shared = renderer.sharedMaterial = new Material();
        shared.SetFloat("Default", 0.8f);
        ShipwreckIsland.Set(fading.AddComponent<SmoothLifetime>(), ("MyRenderer", renderer));
        Scene.Run("wait 0.24");
        // The fade is linear over 1 s: after 0.24 s the renderer's own copy holds 0.8 × 0.76,
        // while the shared material keeps 0.8.
        Assert.Equal(0.8f * (1 - 0.24f), renderer.material.GetFloat("Default"), 3);
        Assert.Equal(0.8f, shared.GetFloat("Default"));
        Scene.Run("wait 0.7");
        // Both objects are alive at 0.94 s and gone by 1.04 s, so each lasts about one second.
        Assert.True(brief && fading);
        Scene.Run("wait 0.1");
        Assert.False(brief || fading);
    }
}
