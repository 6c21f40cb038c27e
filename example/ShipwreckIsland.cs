// Builds the ShipwreckIsland scene in code, as Unity would load it from the scene asset, with the
// inspector values that the scripts leave to the scene.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;

/// <summary>
/// Builds the island scene's objects in code and keeps, in its static fields, the ones the start's
/// status reads. Build first points the project-wide actions at the shared mapping's asset. It then
/// creates the ground, the player with its children and scripts, the speed-line particles, the
/// hidden filter and death panel, a game manager, and a spawner with its spawn points. The
/// footprint and skeleton are built inactive, as templates for the scripts to copy. Set writes each
/// script's fields by name through reflection, and each call comes after every object it hands over
/// exists.
/// </summary>
public static class ShipwreckIsland
{
    public const string Name = "ShipwreckIsland";

    // What the start's status reads, set anew by each build.
    public static GameObject Player, Filter, DeathPanel;
    public static Camera Camera;
    public static ParticleSystem SpeedLines;
    public static VisualEffect LandingEffect;
    public static TextMeshProUGUI DeathText;
    public static Animator Animator;
    /// <summary>
    /// Status subtracts this from Time.time, so the time it reports counts from the latest build,
    /// not from the first frame.
    /// </summary>
    public static float LoadTime;

    public static void Build()
    {
        LoadTime = Time.time;
        // The project-wide actions are the shared mapping's, so PlayerAttack reads the same Attack.
        InputSystem.actions = InputsWrapper<PlayerInputsMapping>.RegisterInputObject().asset;

        // Sand, grass, rock and water, one colour a quarter of the island.
        var groundTexture = new Texture2D(2, 2);
        groundTexture.SetPixel(0, 0, new Color(0.76f, 0.7f, 0.5f));
        groundTexture.SetPixel(1, 0, new Color(0.3f, 0.6f, 0.2f));
        groundTexture.SetPixel(0, 1, new Color(0.5f, 0.5f, 0.5f));
        groundTexture.SetPixel(1, 1, new Color(0.1f, 0.3f, 0.7f));
        var groundMaterial = new Material { name = "Ground" };
        groundMaterial.SetTexture("_Texture2D", groundTexture);
        var ground = new GameObject("Ground");
        // Centred half a unit down with a height of one, the box's top face lies at y = 0, and its
        // 40 by 40 size spans -20 to 20 on x and z.
        BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
        groundCollider.center = new Vector3(0, -0.5f, 0);
        groundCollider.size = new Vector3(40, 1, 40);
        ground.AddComponent<Renderer>().sharedMaterial = groundMaterial;

        // Kept inactive so its scripts never run; it is the template handed to PlayerMovements as
        // FootprintPrefab.
        var footprint = new GameObject("Footprint");
        footprint.SetActive(false);
        // The opacity name matches the _Opacity float that Opaque sets to 1 on both footprint
        // materials.
        Set(footprint.AddComponent<DecalSmoothLifetime>(), ("MyDecalProjector", footprint.AddComponent<DecalProjector>()),
            ("LifeTime", 3f), ("OpacityShaderParamName", "_Opacity"));
        Material leftFootprint = Opaque("LeftFootprint"), rightFootprint = Opaque("RightFootprint");

        Player = new GameObject("Player") { tag = "Player" };
        // The player starts 6 units behind the origin, on the near side of the spawn points at z =
        // 12.
        Player.transform.localPosition = new Vector3(0, 0, -6);
        Rigidbody body = Player.AddComponent<Rigidbody>();
        CapsuleCollider capsule = Player.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        HealthComponent health = Player.AddComponent<HealthComponent>();
        // The scene's health display.
        health.OnHealthUpdatedEvent.AddListener(amount => Debug.Log("Player health updated by " + amount));
        health.OnDeathEvent.AddListener(() => Debug.Log("Player died"));
        health.OnResurrectEvent.AddListener(() => Debug.Log("Player resurrected"));
        // The camera sits 1.6 up and 3 behind, in the player's own frame, so it turns with the
        // player's yaw.
        Camera = Child<Camera>(Player, "Camera", new Vector3(0, 1.6f, -3));
        // A 1.5 by 2 by 1.5 trigger box placed 1.2 ahead of the player and 1 up.
        BoxCollider attackTrigger = Child<BoxCollider>(Player, "AttackTrigger", new Vector3(0, 1, 1.2f));
        attackTrigger.isTrigger = true;
        attackTrigger.size = new Vector3(1.5f, 2, 1.5f);
        LandingEffect = Child<VisualEffect>(Player, "LandingEffect", Vector3.zero);
        Animator = Player.AddComponent<Animator>();
        // AddComponent calls no Awake, so the fields Set writes further down are in place before
        // the scripts wake in a later frame.
        PlayerMovements movements = Player.AddComponent<PlayerMovements>();
        Set(Player.AddComponent<PlayerAttack>(), ("delay", 0.5f), ("anim", Animator), ("cam", Camera));

        SpeedLines = new GameObject("SpeedLines").AddComponent<ParticleSystem>();
        // The particles sit on their own root object rather than under the player, so they follow
        // only because TrackPosition is given the player's transform.
        Set(SpeedLines.gameObject.AddComponent<TrackPosition>(), ("_tocopy", Player.transform));

        Filter = new GameObject("Filter");
        Filter.SetActive(false);
        DeathPanel = new GameObject("DeathPanel");
        DeathPanel.SetActive(false);
        // The text is a child of the inactive panel, so it stays inactive in the hierarchy until
        // the panel is shown.
        DeathText = Child<TextMeshProUGUI>(DeathPanel, "Text", Vector3.zero);
        // The restart command finds this manager through FindObjectsOfType and calls its
        // RestartGame.
        new GameObject("GameManager").AddComponent<GameManagerLite>();

        // This Set comes last among the player's because it hands over the speed lines, death
        // panel, filter and text built just above.
        Set(movements, ("FootprintPrefab", footprint), ("FootprintsOffsetBetweenLeftRight", 0.15f),
            ("LeftFootprintMaterial", leftFootprint), ("RightFootprintMaterial", rightFootprint),
            ("ParticleSystem", SpeedLines), ("UIObj", DeathPanel), ("UIMsg", DeathText), ("MyCamera", Camera),
            ("MyRigidbody", body), ("MyVisualEffectComponent", LandingEffect), ("MyCapsuleCollider", capsule),
            ("MyHealthComponent", health), ("MyFilter", Filter), ("MyAttackCollider", attackTrigger),
            ("JumpHeight", 5f), ("DashSpeed", 2f));

        var skeleton = new GameObject("Skeleton") { tag = "Enemy" };
        skeleton.SetActive(false);
        HealthComponent skeletonHealth = skeleton.AddComponent<HealthComponent>();
        Set(skeletonHealth, ("MaxHealthPoints", 3));
        NavMeshAgent agent = skeleton.AddComponent<NavMeshAgent>();
        SkinnedMeshRenderer skeletonRenderer = skeleton.AddComponent<SkinnedMeshRenderer>();
        skeletonRenderer.sharedMaterial = new Material { name = "SkeletonDither" };
        skeletonRenderer.sharedMaterial.SetFloat("_Dither", 1);
        BoxCollider solid = skeleton.AddComponent<BoxCollider>();
        solid.center = new Vector3(0, 1, 0);
        solid.size = new Vector3(1, 2, 1);
        // The reach trigger is 2.5 wide and reaches 0.75 past the 1-wide solid box on each side,
        // at the same height.
        BoxCollider reach = skeleton.AddComponent<BoxCollider>();
        reach.isTrigger = true;
        reach.center = new Vector3(0, 1, 0);
        reach.size = new Vector3(2.5f, 2, 2.5f);
        // The two meshes' weights, 0.6 and 0.4, add up to 1.
        var meshes = new UnityEngine.Rendering.SerializedDictionary<Mesh, float>
        {
            { new Mesh { name = "SkeletonWarrior" }, 0.6f },
            { new Mesh { name = "SkeletonArcher" }, 0.4f },
        };
        Set(skeleton.AddComponent<Skeleton>(), ("MeshProbabilities", meshes), ("MyMeshRenderer", skeletonRenderer),
            ("MyNavMeshAgent", agent), ("MyHealthComponent", skeletonHealth));

        var spawnPoints = new GameObject("SpawnPoints");
        spawnPoints.transform.localPosition = new Vector3(0, 5, 12);
        // With the parent unrotated at (0, 5, 12), these children lie at world points (-10, 5, 12)
        // and (10, 5, 12).
        Child<Transform>(spawnPoints, "West", new Vector3(-10, 0, 0));
        Child<Transform>(spawnPoints, "East", new Vector3(10, 0, 0));
        Set(new GameObject("Spawner").AddComponent<SimpleSpawner>(), ("MySpawnPositionsContainer", spawnPoints),
            ("ObjectToSpawn", skeleton), ("PlayerObject", Player));
    }

    static Material Opaque(string name)
    {
        var material = new Material { name = name };
        material.SetFloat("_Opacity", 1);
        return material;
    }

    static T Child<T>(GameObject parent, string name, Vector3 localPosition) where T : Component, new()
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        // Every GameObject already has a Transform from its constructor, so Child<Transform>
        // returns that one instead of adding a second.
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    // Sets serialized fields, as the scene asset would.
    public static void Set(Component component, params (string Field, object Value)[] values)
    {
        // GetField gives null for a name the runtime type does not declare or inherit (a private
        // field of a base class is not found), and SetValue then throws; SetValue also throws when
        // the boxed value cannot be stored in the field, so a literal's type must match, as 3f
        // does for a float field.
        foreach ((string field, object value) in values)
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
