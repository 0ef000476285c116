using System;
using System.Linq;
using UnityEditor;
using UnityEngine;
using Xunit;

// The stand-in's selection, open window and click are shared, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test goes as a user goes: a scene is selected, the window opens from its menu item, its
// fields are set as its sliders and toggles set them, and its buttons are clicked through OnGUI.
public class ParticleEditorTests
{
    readonly GameObject parent = new GameObject("Parent");
    readonly ParticleSystem own;
    readonly ParticleSystem child;
    readonly Light light;
    readonly Mega_Toon_FX window;

    public ParticleEditorTests()
    {
        // The parent's position of 5,5,5 shows that scaling leaves the selected object in place,
        // while the child's 1,2,3 is expected to double.
        parent.transform.localPosition = new Vector3(5, 5, 5);
        own = parent.AddComponent<ParticleSystem>();
        GameObject childObject = new GameObject("Child");
        childObject.transform.parent = parent.transform;
        childObject.transform.localPosition = new Vector3(1, 2, 3);
        child = childObject.AddComponent<ParticleSystem>();
        GameObject lightObject = new GameObject("Light");
        lightObject.transform.parent = childObject.transform;
        lightObject.transform.localPosition = new Vector3(0, 1, 0);
        light = lightObject.AddComponent<Light>();
        Selection.gameObjects = new[] { parent };
        // GetWindow makes a window if none is open, so Close always has an instance to drop from
        // the open table. The menu item then creates a fresh window with default fields.
        EditorWindow.GetWindow(typeof(Mega_Toon_FX)).Close();
        Assert.True(EditorApplication.ExecuteMenuItem("Mega Toon FX/Particle Editor"));
        window = (Mega_Toon_FX)EditorWindow.GetWindow(typeof(Mega_Toon_FX));
    }

    void Click(string button)
    {
        // Repaint clears clicked after the draw, so the press counts in this one draw only.
        GUILayout.clicked = button;
        window.Repaint();
    }

    static SerializedProperty Property(ParticleSystem system, string path) => new SerializedObject(system).FindProperty(path);

    /// <summary>
    /// Without ApplyModifiedProperties the writes would stay in this copy, and the window would
    /// never see them.
    /// </summary>
    static void Edit(ParticleSystem system, Action<SerializedObject> edit)
    {
        SerializedObject serialized = new SerializedObject(system);
        edit(serialized);
        serialized.ApplyModifiedProperties();
    }

    [Fact]
    public void MenuItemOpensOneWindowThatDrawsEveryControl()
    {
        Assert.True(EditorApplication.ExecuteMenuItem("Mega Toon FX/Particle Editor"));
        Assert.Same(window, EditorWindow.GetWindow(typeof(Mega_Toon_FX)));
        Assert.Equal(new Rect(0, 0, 425, 435), window.position);
        Assert.True(window.shown);
        // The stub slider clamps 150 into 0..100 and returns 100, so one draw stores 100. The
        // three sliders still at 0 each draw "<0 .. 0 .. 100>", while the delay slider does not.
        window.Particle_Delay = 150;
        window.Repaint();
        string drawn = string.Join("\n", GUILayout.drawn);
        foreach (string control in new[] { "Universal Particle Editor", "Apply Setting to childrens [x]", "[Apply Scaler]", "[Apply Duration]",
            "[Apply Speed]", "[Apply Delay]", "Loop Selected Particle [ ]", "Prewarm Selected Particle [ ]", "[Apply]", "[Play]", "[Pause]",
            "[Stop]", "[Clear]", "[More Asset]", "[Mega Toon Fx Pack1]" })
            Assert.Contains(control, drawn);
        Assert.Equal(3, GUILayout.drawn.Count(line => line.Contains("<0 .. 0 .. 100>")));
        Assert.Equal(100, window.Particle_Delay);
    }

    [Fact]
    public void ApplyScalerScalesSystemsEnabledModulesAndLights()
    {
        own.gravityModifier = 1;
        // Only own gets emission type 1. At scale 2 its rate of 10 is expected to become 5, while
        // the child's, left at type 0, stays 10.
        Edit(own, serialized => serialized.FindProperty("EmissionModule.m_Type").intValue = 1);
        // This second light sits on the child object itself. The assertions read only the
        // grandchild light, expected to go from range 10 to 20 and from 0,1,0 to 0,2,0.
        child.gameObject.AddComponent<Light>();
        Edit(child, serialized =>
        {
            foreach (string module in new[] { "VelocityModule", "ClampVelocityModule", "ForceModule", "SizeBySpeedModule" })
                serialized.FindProperty(module + ".enabled").boolValue = true;
            serialized.FindProperty("VelocityModule.x.scalar").floatValue = 3;
            serialized.FindProperty("ClampVelocityModule.magnitude.scalar").floatValue = 4;
            serialized.FindProperty("ForceModule.z.scalar").floatValue = 5;
            serialized.FindProperty("SizeBySpeedModule.range.y").floatValue = 6;
        });
        window.Particle_Scale = 2;
        Click("Apply Scaler");
        Assert.Equal((2f, 10f, 2f), (own.startSize, own.startSpeed, own.gravityModifier));
        Assert.Equal(new Vector3(5, 5, 5), parent.transform.localPosition);
        Assert.Equal(5, Property(own, "EmissionModule.rate.scalar").floatValue);
        Assert.Equal(2, child.startSize);
        Assert.Equal(new Vector3(2, 4, 6), child.transform.localPosition);
        Assert.Equal(6, Property(child, "VelocityModule.x.scalar").floatValue);
        Assert.Equal(2, Property(child, "VelocityModule.x.maxCurve").animationCurveValue.keys[0].value);
        Assert.Equal(8, Property(child, "ClampVelocityModule.magnitude.scalar").floatValue);
        Assert.Equal(10, Property(child, "ForceModule.z.scalar").floatValue);
        Assert.Equal(12, Property(child, "SizeBySpeedModule.range.y").floatValue);
        Assert.Equal(10, Property(child, "EmissionModule.rate.scalar").floatValue);
        Assert.Equal(20, light.range);
        Assert.Equal(new Vector3(0, 2, 0), light.transform.localPosition);
    }

    [Fact]
    public void ApplyScalerLeavesDisabledModulesSlowStartSpeedsAndAtZeroTheEmissionRateAlone()
    {
        own.startSpeed = 0.01f;
        Edit(own, serialized => serialized.FindProperty("EmissionModule.m_Type").intValue = 1);
        Edit(own, serialized => serialized.FindProperty("VelocityModule.x.scalar").floatValue = 3);
        window.Particle_Scale = 2;
        Click("Apply Scaler");
        Assert.Equal(0.01f, own.startSpeed);
        Assert.Equal(3, Property(own, "VelocityModule.x.scalar").floatValue);
        Assert.Equal(2, own.startSize);
        // After the first click the rate is 5. A scale of 0 is expected to leave it at 5.
        window.Particle_Scale = 0;
        Click("Apply Scaler");
        Assert.Equal(5, Property(own, "EmissionModule.rate.scalar").floatValue);
    }

    [Fact]
    public void WithoutAffectChildOnlyTheSelectedObjectsOwnSystemsChangeButLightsStillScale()
    {
        // With children off, the child system is neither scaled, moved nor played, yet the
        // grandchild light is still expected to reach range 20.
        window.AffectChild = false;
        window.Particle_Scale = 2;
        Click("Apply Scaler");
        Click("Play");
        Assert.Equal((2f, true), (own.startSize, own.isPlaying));
        Assert.Equal((1f, false), (child.startSize, child.isPlaying));
        Assert.Equal(new Vector3(1, 2, 3), child.transform.localPosition);
        Assert.Equal(20, light.range);
    }

    [Fact]
    public void ApplyDurationSetsEachSystemsLength()
    {
        window.Particle_Duration = 8;
        Click("Apply Duration");
        Assert.Equal(8, Property(own, "lengthInSec").floatValue);
        Assert.Equal(8, Property(child, "lengthInSec").floatValue);
    }

    [Fact]
    public void ApplySpeedSetsTheInverseOfTheSliderAndZeroForZero()
    {
        window.Particle_Speed = 50;
        Click("Apply Speed");
        Assert.Equal((2f, 2f), (own.startSpeed, child.startSpeed));
        window.Particle_Speed = 0;
        Click("Apply Speed");
        Assert.Equal((0f, 0f), (own.startSpeed, child.startSpeed));
    }

    [Fact]
    public void ApplyDelaySkipsPrewarmedSystemsWithANotice()
    {
        // Only the child is prewarmed, so it keeps its default delay of 0 while own gets 3.
        Edit(child, serialized => serialized.FindProperty("prewarm").boolValue = true);
        window.Particle_Delay = 3;
        Click("Apply Delay");
        Assert.Equal((3f, 0f), (own.startDelay, child.startDelay));
        Assert.Equal("Please Uncheck the prewarm to set the delay", window.notification.text);
    }

    [Fact]
    public void ApplyRefusesPrewarmWithoutLoopAndSetsBothInOneClick()
    {
        window.Prewarm = true;
        Click("Apply");
        Assert.False(Property(own, "looping").boolValue);
        Assert.False(Property(own, "prewarm").boolValue);
        Assert.Equal("Please enable the loop to set the prewarm", window.notification.text);
        // This Click does not clear notices, so the notice is removed here for the Assert.Null
        // below to show that the second click raised none.
        window.RemoveNotification();
        window.loop = true;
        Click("Apply");
        Assert.True(Property(own, "looping").boolValue && Property(own, "prewarm").boolValue);
        Assert.True(Property(child, "looping").boolValue && Property(child, "prewarm").boolValue);
        Assert.Null(window.notification);
    }

    [Fact]
    public void PlayPauseStopAndClearDriveEverySystem()
    {
        own.Emit(5);
        child.Emit(7);
        Click("Play");
        Assert.True(own.isPlaying && child.isPlaying);
        Click("Pause");
        Assert.True(own.isPaused && child.isPaused);
        Click("Stop");
        Assert.True(own.isStopped && child.isStopped);
        Click("Clear");
        Assert.Equal((0, 0), (own.particleCount, child.particleCount));
    }

    [Fact]
    public void LinkButtonsOpenTheirPages()
    {
        Click("More Asset");
        Assert.Equal("https://store.example/publisher/more-assets", Application.openedURL);
        Click("Mega Toon Fx Pack1");
        Assert.Equal("https://store.example/content/fx-pack-1", Application.openedURL);
    }
}
