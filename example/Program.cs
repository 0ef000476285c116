// Does the Unity editor's part, through the stand-in in stubs/Unity: makes a small scene, selects
// it, opens the window from its menu item, draws it, and clicks each of its buttons. Every value
// printed is read from the objects after the window's own code has changed them.
using System;
using UnityEditor;
using UnityEngine;

// Builds a Fire particle system with a Sparks child system and a Glow child light, then opens the
// window through its menu item and prints its first draw. It then presses each button with the
// local Click helper and prints what changed on both systems. The pressed button lasts for one
// Repaint, and each Read goes through a fresh SerializedObject.
GameObject fire = new GameObject("Fire");
ParticleSystem flames = fire.AddComponent<ParticleSystem>();
GameObject sparksObject = new GameObject("Sparks");
sparksObject.transform.parent = fire.transform;
sparksObject.transform.localPosition = new Vector3(0, 1, 0);
ParticleSystem sparks = sparksObject.AddComponent<ParticleSystem>();
GameObject glow = new GameObject("Glow");
glow.transform.parent = fire.transform;
glow.transform.localPosition = new Vector3(0, 0.5f, 0);
Light light = glow.AddComponent<Light>();
light.range = 4;
SerializedObject sparksSettings = new SerializedObject(sparks);
// Velocity is enabled with a y of 3 so that Apply Scaler has an enabled module value to scale, and
// prewarm is set so that Apply Delay meets a prewarmed system.
sparksSettings.FindProperty("VelocityModule.enabled").boolValue = true;
sparksSettings.FindProperty("VelocityModule.y.scalar").floatValue = 3;
sparksSettings.FindProperty("prewarm").boolValue = true;
// Without this call the edits stay in sparksSettings, and the window would read the old values.
sparksSettings.ApplyModifiedProperties();
SerializedObject flamesSettings = new SerializedObject(flames);
flamesSettings.FindProperty("looping").boolValue = false;
flamesSettings.ApplyModifiedProperties();
// Counts of 20 and 50 give Clear something to reset to zero.
flames.Emit(20);
sparks.Emit(50);
ParticleSystem[] systems = { flames, sparks };

Selection.gameObjects = new[] { fire };
EditorApplication.ExecuteMenuItem("Mega Toon FX/Particle Editor");
Mega_Toon_FX window = (Mega_Toon_FX)EditorWindow.GetWindow(typeof(Mega_Toon_FX));
Console.WriteLine($"The window, at {window.position}, shown: {window.shown}");
window.Repaint();
foreach (string line in GUILayout.drawn) Console.WriteLine("  " + line);

window.Particle_Scale = 2;
Click("Apply Scaler", ps => $"size {ps.startSize}, speed {ps.startSpeed}, velocity y {Read(ps, "VelocityModule.y.scalar").floatValue}, position {ps.transform.localPosition}");
Console.WriteLine($"  {glow.name}: range {light.range}, position {glow.transform.localPosition}");
window.Particle_Duration = 8;
Click("Apply Duration", ps => $"duration {Read(ps, "lengthInSec").floatValue}");
window.Particle_Speed = 50;
Click("Apply Speed", ps => $"speed {ps.startSpeed}");
window.Particle_Delay = 1.5f;
Click("Apply Delay", ps => $"delay {ps.startDelay}, prewarm {Read(ps, "prewarm").boolValue}");
// Both are set at once because the tests show that prewarm without loop is refused with a notice.
window.loop = window.Prewarm = true;
Click("Apply", ps => $"looping {Read(ps, "looping").boolValue}, prewarm {Read(ps, "prewarm").boolValue}");
foreach (string button in new[] { "Play", "Pause", "Stop", "Clear" })
    Click(button, ps => $"playing {ps.isPlaying}, paused {ps.isPaused}, stopped {ps.isStopped}, particles {ps.particleCount}");
Click("More Asset", null);
Click("Mega Toon Fx Pack1", null);

void Click(string button, Func<ParticleSystem, string> changed)
{
    // The window keeps its last notice, so it is cleared first and only a notice raised by this
    // click is printed.
    window.RemoveNotification();
    GUILayout.clicked = button;
    window.Repaint();
    Console.WriteLine($"Clicked {button}");
    if (changed != null) foreach (ParticleSystem ps in systems) Console.WriteLine($"  {ps.gameObject.name}: {changed(ps)}");
    else Console.WriteLine("  opened " + Application.openedURL);
    if (window.notification != null) Console.WriteLine("  notice: " + window.notification.text);
}

// A new SerializedObject copies the stored values, so it shows what the last
// ApplyModifiedProperties wrote.
static SerializedProperty Read(ParticleSystem ps, string path) => new SerializedObject(ps).FindProperty(path);
