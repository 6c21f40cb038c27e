using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    // An empty world, for a test's own small scene.
    public static void Clear()
    {
        // What the old scene makes during its last frame goes too.
        while (Object.FindObjectsOfType<GameObject>().Length > 0)
        {
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>()) Object.Destroy(go);
            Engine.Step();
        }
    }

    // A fresh ShipwreckIsland, built as the start builds it and played for its first frame.
    public static void Start()
    {
        Clear();
        Random.InitState(1);
        Program.Start();
    }

    public static string Run(params string[] lines)
    {
        string answer = null;
        foreach (string line in lines) answer = Program.Run(line);
        return answer;
    }

    // What the game writes to standard output meanwhile.
    public static string Output(Action play)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
