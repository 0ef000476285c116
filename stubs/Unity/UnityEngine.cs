// A stand-in for Unity's engine (UnityEngine), not Unity itself: a plain scene of objects and
// components, the particle system's values, and immediate-mode drawing kept as lines of text.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact, field by field, unlike Unity's Vector3 ==, which treats nearly equal
    /// vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class GameObject
    {
        readonly List<Component> components = new List<Component>();
        public string name;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // The object's own components first, then each child's hierarchy in order.
        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponents<T>().FirstOrDefault();
        // The values that UnityEditor.SerializedObject reaches by their property paths.
        internal readonly Dictionary<string, object> serialized = new Dictionary<string, object>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }

        public Transform parent
        {
            get => parentTransform;
            // This setter only relinks the child lists and leaves localPosition as it was, unlike
            // Unity, whose parent setter keeps the world position and so changes localPosition.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }
    }

    public class Light : Component
    {
        public float range = 10;
    }

    public struct Keyframe
    {
        public float value;
    }

    public class AnimationCurve
    {
        Keyframe[] stored;
        public AnimationCurve(params Keyframe[] keys) { stored = keys; }
        // As in Unity, reading keys gives a copy: changing it leaves the curve as it was.
        public Keyframe[] keys { get => (Keyframe[])stored.Clone(); set => stored = (Keyframe[])value.Clone(); }
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1;
        public float startSpeed { get; set; } = 5;
        public float startDelay { get; set; }
        public float gravityModifier { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped => !isPlaying && !isPaused;
        public int particleCount { get; private set; }

        public ParticleSystem()
        {
            // A new system as Unity makes it: 5 seconds long, looping, emitting 10 a second.
            serialized["lengthInSec"] = 5f;
            serialized["looping"] = true;
            serialized["prewarm"] = false;
            foreach (string module in new[] { "VelocityModule", "ClampVelocityModule", "ForceModule", "SizeBySpeedModule" })
                serialized[module + ".enabled"] = false;
            string[] curves = { "VelocityModule.x", "VelocityModule.y", "VelocityModule.z", "ClampVelocityModule.x", "ClampVelocityModule.y",
                "ClampVelocityModule.z", "ClampVelocityModule.magnitude", "ForceModule.x", "ForceModule.y", "ForceModule.z", "EmissionModule.rate" };
            foreach (string curve in curves)
            {
                serialized[curve + ".scalar"] = 0f;
                serialized[curve + ".minCurve"] = new AnimationCurve(new Keyframe { value = 1 });
                serialized[curve + ".maxCurve"] = new AnimationCurve(new Keyframe { value = 1 });
            }
            serialized["SizeBySpeedModule.range.x"] = 0f;
            serialized["SizeBySpeedModule.range.y"] = 1f;
            serialized["EmissionModule.enabled"] = true;
            serialized["EmissionModule.m_Type"] = 0;
            serialized["EmissionModule.rate.scalar"] = 10f;
        }

        public void Emit(int count) => particleCount += count;
        /// <summary>
        /// Play, Pause, Stop and Clear act on this system alone, unlike Unity's, which by default
        /// also act on child systems.
        /// </summary>
        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Clear() => particleCount = 0;
    }

    public static class Application
    {
        // Stands in for the system browser: the host reads the address, no connection is made.
        public static string openedURL { get; private set; }
        public static void OpenURL(string url) => openedURL = url;
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;
        public GUIContent(string text, string tooltip = "") { this.text = text; this.tooltip = tooltip; }
    }

    public class GUIStyle { }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        // What the last draw showed, a line a row, and the text of the button that the host
        // clicks before the next draw.
        public static readonly List<string> drawn = new List<string>();
        public static string clicked;
        static bool inRow;

        internal static void Draw(string control)
        {
            if (inRow) drawn[drawn.Count - 1] = (drawn[drawn.Count - 1] + "  " + control).TrimStart();
            else drawn.Add(control);
        }

        public static void BeginHorizontal() { drawn.Add(""); inRow = true; }
        public static void EndHorizontal() => inRow = false;
        /// <summary>
        /// This adds no space and draws nothing, unlike Unity, which inserts a gap in the layout.
        /// </summary>
        public static void Space(float pixels) { }
        public static void Label(string text, GUIStyle style) => Draw(text);
        public static void Box(string text, params GUILayoutOption[] options) => Draw("----" + text);
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            Draw("[" + content.text + "]");
            // A press is matched by text, so every button with the clicked text returns true in
            // that draw, unlike Unity, which reports only the control that got the mouse event.
            return content.text == clicked;
        }
    }
}
