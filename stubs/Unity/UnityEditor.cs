// A stand-in for Unity's editor (UnityEditor), not Unity itself: windows, menu items, the
// selection, serialized properties by path and the editor's controls, for a host to drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem : Attribute
    {
        public string menuItem;
        public MenuItem(string itemName) { menuItem = itemName; }
    }

    public static class EditorApplication
    {
        // Runs the static method that carries [MenuItem(menuItemPath)] in the loaded assemblies
        // built against this one, as a click on that menu item does; false when none carries it.
        public static bool ExecuteMenuItem(string menuItemPath)
        {
            string editor = typeof(MenuItem).Assembly.GetName().Name;
            MethodInfo method = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => assembly.GetReferencedAssemblies().Any(name => name.Name == editor))
                .SelectMany(assembly => assembly.GetTypes())
                .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.GetCustomAttribute<MenuItem>()?.menuItem == menuItemPath);
            method?.Invoke(null, null);
            return method != null;
        }
    }

    public static class Selection
    {
        public static GameObject[] gameObjects { get; set; } = new GameObject[0];
    }

    public class EditorWindow
    {
        static readonly Dictionary<Type, EditorWindow> open = new Dictionary<Type, EditorWindow>();
        public Rect position { get; set; }
        public bool shown { get; private set; }
        // The last notice the window showed, for the host to read.
        public GUIContent notification { get; private set; }

        public static EditorWindow GetWindow(Type windowType)
        {
            if (!open.TryGetValue(windowType, out EditorWindow window))
                open[windowType] = window = (EditorWindow)Activator.CreateInstance(windowType);
            return window;
        }

        public void Show() => shown = true;
        public void Close() { open.Remove(GetType()); shown = false; }
        public void ShowNotification(GUIContent notification) => this.notification = notification;
        public void RemoveNotification() => notification = null;

        // Draws the window now, as the editor does on a repaint: the window's OnGUI runs, what it
        // draws is kept in GUILayout.drawn, and a click set in GUILayout.clicked counts in this draw only.
        public void Repaint()
        {
            GUILayout.drawn.Clear();
            GetType().GetMethod("OnGUI")?.Invoke(this, null);
            GUILayout.clicked = null;
        }
    }

    public static class EditorStyles
    {
        public static readonly GUIStyle boldLabel = new GUIStyle();
        public static readonly GUIStyle miniLabel = new GUIStyle();
    }

    public static class EditorGUILayout
    {
        public static bool Toggle(string label, bool value)
        {
            GUILayout.Draw(label + (value ? " [x]" : " [ ]"));
            return value;
        }

        public static float Slider(string label, float value, float leftValue, float rightValue)
        {
            value = Math.Clamp(value, leftValue, rightValue);
            GUILayout.Draw(label + "<" + leftValue + " .. " + value + " .. " + rightValue + ">");
            return value;
        }
    }

    public class SerializedObject
    {
        readonly Component target;
        internal readonly Dictionary<string, object> values;

        public SerializedObject(Component target)
        {
            this.target = target;
            values = new Dictionary<string, object>(target.serialized);
        }

        // The property at that path, or null where the target holds none.
        public SerializedProperty FindProperty(string propertyPath) =>
            values.ContainsKey(propertyPath) ? new SerializedProperty(this, propertyPath) : null;

        // Until this is called, what was written through the properties stays here.
        public void ApplyModifiedProperties()
        {
            foreach (KeyValuePair<string, object> value in values) target.serialized[value.Key] = value.Value;
        }
    }

    public class SerializedProperty
    {
        readonly SerializedObject owner;
        readonly string path;

        internal SerializedProperty(SerializedObject owner, string path) { this.owner = owner; this.path = path; }

        public bool boolValue { get => (bool)owner.values[path]; set => owner.values[path] = value; }
        public float floatValue { get => (float)owner.values[path]; set => owner.values[path] = value; }
        public int intValue { get => (int)owner.values[path]; set => owner.values[path] = value; }

        // A copy each way, as in Unity: changing the curve read here changes nothing until it is written back.
        public AnimationCurve animationCurveValue
        {
            get => new AnimationCurve(((AnimationCurve)owner.values[path]).keys);
            set => owner.values[path] = new AnimationCurve(value.keys);
        }
    }
}
