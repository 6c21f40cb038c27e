// A plain stand-in for the Unity engine and its rendering, effects and UI packages, not Unity: these
// keep state only, and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public bool HasTexture(string name) => textures.ContainsKey(name);
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        // Coordinates outside the texture are clamped to its edge.
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
    }

    public class Mesh : Object { }

    public class Renderer : Component
    {
        bool instanced;
        public Material sharedMaterial;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public static class Shader
    {
        static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
        /// <summary>
        /// Values are only stored. Unlike Unity's Shader, there is no GetGlobalVector, and nothing
        /// reads them.
        /// </summary>
        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// There is no Stop, and isPlaying never turns false again. In Unity, a non-looping system
        /// stops playing once its particles are gone.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}

namespace UnityEngine.Rendering
{
    // Keeps the order its entries were added in, as the inspector shows them.
    public class SerializedDictionary<TKey, TValue> : OrderedDictionary<TKey, TValue> { }
}

namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : Behaviour
    {
        public Material material;
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        // How many times the effect was played, for the start's status.
        public int playCount { get; private set; }

        public void SetVector4(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector4(string name) => vectors.GetValueOrDefault(name);
        public void Play() => playCount++;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public void SetText(string text) => this.text = text;
    }
}
