// Stand-in for the Unity engine, written from what the game's scripts call: cameras, renderers, materials,
// textures, particles and audio as plain data. Nothing is drawn or heard; the values stay readable.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var cam = g.GetComponent<Camera>();
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera is always treated as orthographic here, while Unity's ScreenToWorldPoint
            // also handles perspective cameras.
            float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
            float h = orthographicSize;
            float w = h * Screen.width / Screen.height;
            return transform.position + transform.rotation * new Vector3(nx * w, ny * h, position.z);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> Known = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name yields a shader here, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!Known.TryGetValue(name, out var s)) Known[name] = s = new Shader { name = name };
            return s;
        }

        /// <summary>
        /// These setters store nothing, unlike Unity, which sets the global shader properties.
        /// </summary>
        public static void SetGlobalVector(string name, Vector4 value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
        public static void SetGlobalFloat(string name, float value) { }
    }

    public class Material : Object
    {
        public Shader shader;
        public Vector2 mainTextureOffset;
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; color = Color.white; }

        public Material(Material source)
        {
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
            name = source.name;
        }

        public Color color { get => colors.TryGetValue("_Color", out var c) ? c : Color.white; set => colors["_Color"] = value; }
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }
    public class RenderTexture : Texture { }
    public class Sprite : Object
    {
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    /// <summary>
    /// Rect keeps none of its values in this stub.
    /// </summary>
    public struct Rect { public Rect(float x, float y, float width, float height) { } }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool owned;
        public int sortingOrder;

        public Material sharedMaterial { get => shared; set { shared = value; owned = false; } }

        /// Unity gives each renderer its own copy of the material the first time a script asks for it.
        public Material material
        {
            get
            {
                if (!owned) { shared = shared == null ? new Material(Shader.Find("Standard")) : new Material(shared); owned = true; }
                return shared;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth = 1f, endWidth = 1f;

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) => points = (Vector3[])positions.Clone();
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public struct Particle { public Vector3 position; }
        public struct EmitParams { }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity it turns false once a
        /// non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
