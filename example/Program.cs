// The start: builds the ShipwreckIsland scene and plays it, reading the keyboard and mouse as typed
// commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        UnityEngine.Random.InitState(1);
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = Run(line);
            if (answer != null) Console.WriteLine(answer);
        }
    }

    // Registers the scene and loads it, as Unity loads the first scene of its build settings. The
    // first frame loads it, the second starts its scripts, which enable the actions.
    public static void Start()
    {
        SceneManager.AddScene(ShipwreckIsland.Name, ShipwreckIsland.Build);
        SceneManager.LoadSceneAsync(ShipwreckIsland.Name);
        Engine.Step();
        Engine.Step();
    }

    // Plays one command and gives the line to print, if any.
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault();
        if (verb == null) return null;
        if (words.Length == 3 && (verb == "move" || verb == "look") && Number(words[1], out float x) && Number(words[2], out float y))
        {
            InputAction axis = InputSystem.actions.FindAction(verb == "move" ? "Move" : "Look");
            axis.SetValue(new Vector2(x, y));
            // The mouse moves by this much over one frame, then rests.
            if (verb == "look")
            {
                Engine.Step();
                axis.SetValue(Vector2.zero);
            }
            return null;
        }
        if (words.Length == 2 && (verb == "press" || verb == "release") && InputSystem.actions.FindAction(words[1]) is InputAction button)
        {
            if (verb == "press") button.Press();
            else button.Release();
            return null;
        }
        if (words.Length == 2 && verb == "wait" && Number(words[1], out float seconds) && seconds >= 0)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Engine.Step();
            return null;
        }
        if (words.Length == 1 && verb == "status") return Status();
        // Clicks the death panel's button, on the manager that was kept alive.
        if (words.Length == 1 && verb == "restart")
        {
            if (!ShipwreckIsland.DeathPanel.activeSelf) return "error: the death panel is not showing";
            Object.FindObjectsOfType<GameManagerLite>()[0].RestartGame();
            return null;
        }
        return "error: cannot read \"" + line + "\"";
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static float Signed(float degrees) => degrees > 180 ? degrees - 360 : degrees;

    public static string Status()
    {
        Vector3 position = ShipwreckIsland.Player.transform.position;
        Vector4 colour = ShipwreckIsland.LandingEffect.GetVector4("ParticleColor");
        float[] skeletons = Object.FindObjectsOfType<Skeleton>().Select(s => (s.transform.position - position).magnitude).ToArray();
        return string.Format(CultureInfo.InvariantCulture,
            "time {0:F2} | position ({1:F2}, {2:F2}, {3:F2}) | yaw {4:F1} | pitch {5:F1} | fov {6:F0} | speed lines {7}"
            + " | landing effect played {8}, colour ({9:F2}, {10:F2}, {11:F2}) | filter {12} | footprints {13}"
            + " | skeletons {14}{15} | attacking {16} | cursor {17}{18}",
            Time.time - ShipwreckIsland.LoadTime, position.x, position.y, position.z,
            Signed(ShipwreckIsland.Player.transform.localEulerAngles.y), Signed(ShipwreckIsland.Camera.transform.localEulerAngles.x),
            ShipwreckIsland.Camera.fieldOfView, ShipwreckIsland.SpeedLines.isPlaying ? "on" : "off",
            ShipwreckIsland.LandingEffect.playCount, colour.x, colour.y, colour.z, ShipwreckIsland.Filter.activeSelf ? "on" : "off",
            Object.FindObjectsOfType<DecalSmoothLifetime>().Length, skeletons.Length,
            skeletons.Length > 0 ? string.Format(CultureInfo.InvariantCulture, ", nearest {0:F2}", skeletons.Min()) : "",
            ShipwreckIsland.Animator.GetBool("IsAttacking"), Cursor.lockState,
            ShipwreckIsland.DeathPanel.activeSelf ? " | " + ShipwreckIsland.DeathText.text : "");
    }
}
