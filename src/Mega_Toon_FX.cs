/*
 * Opens a Unity editor window from a menu item. Sliders and toggles set the window's public
 * fields, and buttons apply those values to the ParticleSystem components of the current
 * selection. Each action walks Selection.gameObjects and, following AffectChild, takes systems
 * either from each selected object's whole hierarchy or from that object alone. Some settings are
 * written straight through component properties. Others go through a SerializedObject of the
 * system and only take effect at ApplyModifiedProperties. Loop is written before prewarm because
 * the prewarm step checks the looping value just written.
 */
using UnityEditor;
using UnityEngine;
[System.Serializable]
public class Mega_Toon_FX : EditorWindow
{
/// <summary>
/// Multiplier used by ScaleParticle. It starts at 0 because the constructor leaves it unset, so
/// pressing Apply Scaler before moving the slider multiplies sizes, gravity and positions by zero.
/// </summary>
public float Particle_Scale;
/// <summary>
/// Durationvalue writes this as-is into each system's lengthInSec property; the slider keeps it
/// between 0 and 100.
/// </summary>
public float Particle_Duration;
/// <summary>
/// Not a multiplier: SetSpeed turns it into a start speed of 100 divided by this value.
/// </summary>
public float Particle_Speed;
/// <summary>
/// Delaytheparticle copies this into startDelay, skipping any system whose prewarm flag is set.
/// </summary>
public float Particle_Delay;
/// <summary>
/// Loop and Prewarm are only read when the Apply button under the two toggles is pressed; changing
/// the toggles alone writes nothing to the systems.
/// </summary>
public bool loop;
public bool Prewarm;
/// <summary>
/// Every particle action uses this flag to pick between GetComponentsInChildren and GetComponents;
/// the lights in ScaleParticle ignore it.
/// </summary>
public bool AffectChild;
public Color StartColor;

    /// <summary>
    /// A fresh window applies to whole hierarchies by default; the float fields stay at 0 and the
    /// other two toggles at false.
    /// </summary>
    public Mega_Toon_FX()
    {
        AffectChild = true;
        StartColor = Color.white;
    }
    [MenuItem("Mega Toon FX/Particle Editor")]
    //This opens the editor window.
    public static void Init()
    {
        // GetWindow reuses an open window of this type if there is one, otherwise it creates one,
        // so repeated menu clicks don't open duplicates.
        EditorWindow window = EditorWindow.GetWindow(typeof(Mega_Toon_FX));
        // Each use of the menu item moves the window to the top-left corner at a fixed 425 by 435
        // size.
        window.position = new Rect(0, 0, 425, 435);
        window.Show();
    }
    
    /// <summary>
    /// Each control returns its new value, which is assigned back to its field, so the fields hold
    /// the current UI state between passes. A button returns true on the click pass, and its action
    /// runs at once with the field values of that moment.
    /// </summary>
    public virtual void OnGUI()
    {
        GUILayout.Space(15);
        GUILayout.Label("Universal Particle Editor", EditorStyles.boldLabel);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Select a particle to changes it properties", EditorStyles.miniLabel);
        AffectChild = EditorGUILayout.Toggle("Apply Setting to childrens", AffectChild);
        GUILayout.EndHorizontal();
        // Separator: an empty box 3 pixels high and 12 pixels narrower than the window, recomputed
        // from position.width on every pass so it follows resizes.
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        // This button is handled before the slider next to it is drawn, so the scale used is the
        // stored value the slider already shows.
        if (GUILayout.Button(new GUIContent("Apply Scaler", "It will scale the Particle System"), GUILayout.Width(100), GUILayout.Height(30))) ScaleParticle();
        Particle_Scale = EditorGUILayout.Slider(string.Empty, Particle_Scale, 0, 100);
        GUILayout.EndHorizontal();
        GUILayout.Label("Just Multiply the scale value with the current size of the selected particle", EditorStyles.miniLabel);
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(new GUIContent("Apply Duration", "Set the Duration of the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) Durationvalue();
        Particle_Duration = EditorGUILayout.Slider(string.Empty, Particle_Duration, 0, 100);
        GUILayout.EndHorizontal();
        GUILayout.Label("Duration of the particle system", EditorStyles.miniLabel);
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(new GUIContent("Apply Speed", "Set the Speed of the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) SetSpeed();
        // Example: a slider value of 50 gives a start speed of 2, 100 gives 1 and 0.5 gives 200,
        // so higher slider values mean slower particles.
        Particle_Speed = EditorGUILayout.Slider(string.Empty, Particle_Speed, 0, 100);
        GUILayout.EndHorizontal();
        GUILayout.Label("Speed of the particle system", EditorStyles.miniLabel);
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(new GUIContent("Apply Delay", "Set the Delay of the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) Delaytheparticle();
        Particle_Delay = EditorGUILayout.Slider(string.Empty, Particle_Delay, 0, 100);
        GUILayout.EndHorizontal();
        GUILayout.Label("Delay of the particle system", EditorStyles.miniLabel);
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        loop = EditorGUILayout.Toggle("Loop Selected Particle", loop);
        Prewarm = EditorGUILayout.Toggle("Prewarm Selected Particle", Prewarm);
        GUILayout.EndHorizontal();
        // loopvalue runs first and applies looping to each system, so prewarmvalue, which re-reads
        // looping from a fresh SerializedObject, sees the new value. With Loop unticked, every
        // system then fails that check, its prewarm stays as it was, and a notification is shown.
        if (GUILayout.Button(new GUIContent("Apply", "Apply Loop and Prewarm to selected particle"), GUILayout.Width(100), GUILayout.Height(30)))
        {
            loopvalue(loop);
            prewarmvalue(Prewarm);
        }
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        // Each of these buttons calls the matching ParticleSystem method on every collected
        // system; none of them changes the window's fields.
        if (GUILayout.Button(new GUIContent("Play", "Play the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) PlayParticle();
        if (GUILayout.Button(new GUIContent("Pause", "Pause the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) PauseParticle();
        if (GUILayout.Button(new GUIContent("Stop", "Stop the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) StopParticle();
        if (GUILayout.Button(new GUIContent("Clear", "Clear the selected particle"), GUILayout.Width(100), GUILayout.Height(30))) ClearParticle();
        GUILayout.EndHorizontal();
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(new GUIContent("More Asset", string.Empty), GUILayout.Width(100), GUILayout.Height(30))) Application.OpenURL("https://store.example/publisher/more-assets");
        if (GUILayout.Button(new GUIContent("Mega Toon Fx Pack1", string.Empty), GUILayout.Width(150), GUILayout.Height(30))) Application.OpenURL("https://store.example/content/fx-pack-1");
        GUILayout.EndHorizontal();
        GUILayout.Box(string.Empty, new[] { GUILayout.Width(position.width - 12), GUILayout.Height(3) });
    }

    public virtual void OnInspectorUpdate()
    {
  
    }
    //Particle Scaler that scales the particle system
    public virtual void ScaleParticle()
    {
        // Scaling compounds, so pressing Apply twice with 2 gives 4 times the original values. A
        // system under two selected objects, such as a parent and its child both selected with
        // AffectChild on, is scaled once for each.
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            // Called without arguments, GetComponentsInChildren includes the object itself and
            // skips inactive children.
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                // Example with scale 2: a start size of 0.5 becomes 1 and a gravity modifier of
                // 0.3 becomes 0.6. A scale of 0 zeroes both.
                child.startSize = child.startSize * Particle_Scale;
                child.gravityModifier = child.gravityModifier * Particle_Scale;
                // Start speeds at or below 0.01, zero and negative ones included, are left
                // untouched.
                if (child.startSpeed > 0.01f) child.startSpeed = child.startSpeed * Particle_Scale;
                // Each child system's offset from its own parent is multiplied, so the layout
                // grows with the effect; the system on the selected object itself is not moved
                // here.
                if (child.gameObject != selected) child.transform.localPosition = child.transform.localPosition * Particle_Scale;
                // Runs after the direct property writes and covers module values that are only
                // reachable through serialized properties.
                Particlescaler(child, selected);
            }
                // Lights are always collected from the whole hierarchy, even when AffectChild is
                // off. Their range and local offset get the same factor as the particles.
                // An offset already scaled above with its particle system is not scaled again.
                foreach (Light light in selected.GetComponentsInChildren<Light>())
                {
                    // Example: a range of 10 with scale 2 becomes 20.
                    light.range = light.range * Particle_Scale;
                    if (light.gameObject == selected || System.Array.IndexOf(children, light.GetComponent<ParticleSystem>()) < 0) light.transform.localPosition = light.transform.localPosition * Particle_Scale;
                }
        }
    }
    /// <summary>
    /// A module's values are scaled only when its enabled flag is set, so a disabled module keeps
    /// its values and shows them unscaled if it is enabled later. For each axis the constant scalar
    /// is multiplied, and both the min and max curves get their key values multiplied. Every edit
    /// stays pending on the SerializedObject until the single apply at the end.
    /// </summary>
    public virtual void Particlescaler(ParticleSystem particleSystem, GameObject parent)
    {
        SerializedObject psSerializedObject = null;
        psSerializedObject = new SerializedObject(particleSystem);
        if (psSerializedObject.FindProperty("VelocityModule.enabled").boolValue)
        {
            psSerializedObject.FindProperty("VelocityModule.x.scalar").floatValue = psSerializedObject.FindProperty("VelocityModule.x.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("VelocityModule.x.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("VelocityModule.x.maxCurve"));

            psSerializedObject.FindProperty("VelocityModule.y.scalar").floatValue = psSerializedObject.FindProperty("VelocityModule.y.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("VelocityModule.y.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("VelocityModule.y.maxCurve"));
            
            psSerializedObject.FindProperty("VelocityModule.z.scalar").floatValue = psSerializedObject.FindProperty("VelocityModule.z.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("VelocityModule.z.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("VelocityModule.z.maxCurve"));
        }
        if (psSerializedObject.FindProperty("SizeBySpeedModule.enabled").boolValue)
        {
            // Both ends of the size-by-speed range are multiplied; for example, 0 to 5 with scale
            // 2 becomes 0 to 10.
            psSerializedObject.FindProperty("SizeBySpeedModule.range.x").floatValue = psSerializedObject.FindProperty("SizeBySpeedModule.range.x").floatValue * Particle_Scale;
            psSerializedObject.FindProperty("SizeBySpeedModule.range.y").floatValue = psSerializedObject.FindProperty("SizeBySpeedModule.range.y").floatValue * Particle_Scale; 
        }
        if (psSerializedObject.FindProperty("ClampVelocityModule.enabled").boolValue)
        {
            psSerializedObject.FindProperty("ClampVelocityModule.x.scalar").floatValue = psSerializedObject.FindProperty("ClampVelocityModule.x.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.x.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.x.maxCurve"));

            psSerializedObject.FindProperty("ClampVelocityModule.y.scalar").floatValue = psSerializedObject.FindProperty("ClampVelocityModule.y.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.y.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.y.maxCurve"));

            psSerializedObject.FindProperty("ClampVelocityModule.z.scalar").floatValue = psSerializedObject.FindProperty("ClampVelocityModule.z.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.z.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.z.maxCurve"));

            psSerializedObject.FindProperty("ClampVelocityModule.magnitude.scalar").floatValue = psSerializedObject.FindProperty("ClampVelocityModule.magnitude.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.magnitude.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ClampVelocityModule.magnitude.maxCurve"));
        }
        if (psSerializedObject.FindProperty("ForceModule.enabled").boolValue)
        {
            psSerializedObject.FindProperty("ForceModule.x.scalar").floatValue = psSerializedObject.FindProperty("ForceModule.x.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ForceModule.x.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ForceModule.x.maxCurve"));
            
            psSerializedObject.FindProperty("ForceModule.y.scalar").floatValue = psSerializedObject.FindProperty("ForceModule.y.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ForceModule.y.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ForceModule.y.maxCurve"));
            
            psSerializedObject.FindProperty("ForceModule.z.scalar").floatValue = psSerializedObject.FindProperty("ForceModule.z.scalar").floatValue * Particle_Scale;
            ScaleCurve(psSerializedObject.FindProperty("ForceModule.z.minCurve"));
            ScaleCurve(psSerializedObject.FindProperty("ForceModule.z.maxCurve"));
        }
        // The emission rate is divided, not multiplied, and only when the emission module is
        // enabled and its type field equals 1.
        // A scale of 0 leaves it as it is.
        if(psSerializedObject.FindProperty("EmissionModule.enabled").boolValue && psSerializedObject.FindProperty("EmissionModule.m_Type").intValue == 1 && Particle_Scale != 0)
            psSerializedObject.FindProperty("EmissionModule.rate.scalar").floatValue = psSerializedObject.FindProperty("EmissionModule.rate.scalar").floatValue / Particle_Scale;
        // Commits every pending change from this method and from its ScaleCurve calls in one step.
        // Without it, none of the module edits reach the component.
        psSerializedObject.ApplyModifiedProperties();
    }
    public virtual void ScaleCurve(AnimationCurve curve)
    {
        // keys hands back a copy, so the scaled keys are set back on the curve.
        Keyframe[] keys = curve.keys;
        // Only key values are multiplied; in and out tangents keep their values. Example: keys of
        // 0.5 and 1 with scale 3 become 1.5 and 3. A curve with no keys passes through unchanged.
        for (int i = 0 ; i < keys.Length; i++)
            keys[i].value = keys[i].value * Particle_Scale;
        curve.keys = keys;
    }
    // animationCurveValue is a copy too: the scaled curve is written back to the property.
    public virtual void ScaleCurve(SerializedProperty curveProperty)
    {
        AnimationCurve curve = curveProperty.animationCurveValue;
        ScaleCurve(curve);
        curveProperty.animationCurveValue = curve;
    }
    //Play the particle system
    public virtual void PlayParticle()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                // With AffectChild off, only systems on the selected objects themselves are
                // started.
                child.Play();
            }
        }
    }
    //Pause the particle system
    public virtual void PauseParticle()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                child.Pause();
            }
        }
    }
    //Stop the particle system
    public virtual void StopParticle()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                child.Stop();
            }
        }
    }
    //Clear the particle system
    public virtual void ClearParticle()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                // Clear removes the particles currently alive in each collected system.
                child.Clear();
            }
        }
    }
    //Change the speed value of the particle system.
    public virtual void SetSpeed()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                // Any nonzero slider value gives 100 divided by it. Zero takes the else branch and
                // sets the start speed to 0 instead of dividing.
                if (Particle_Speed != 0) child.startSpeed = 100 / Particle_Speed;
                else child.startSpeed = 0;
            }
        }
    }
    //Sets the delay between the wake and emitting new particles
    public virtual void Delaytheparticle()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                SerializedObject psSerializedObject = null;
                psSerializedObject = new SerializedObject(child);
                // The serialized prewarm flag is only read here, so no ApplyModifiedProperties is
                // needed; the delay itself is set through the component property.
                if (psSerializedObject.FindProperty("prewarm").boolValue)
                {
                    // Called once per prewarmed system, so the window shows a single notification,
                    // while systems without prewarm in the same selection still get the delay.
                    ShowNotification(new GUIContent("Please Uncheck the prewarm to set the delay"));
                }
                else child.startDelay = Particle_Delay;
            }
        }
    }

    // Sets the duration of the particle system
    public virtual void Durationvalue()
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                SerializedObject psSerializedObject = null;
                psSerializedObject = new SerializedObject(child);
                // Written through the serialized property and applied per system, so each system
                // has its new duration before the next one is handled.
                psSerializedObject.FindProperty("lengthInSec").floatValue = Particle_Duration;
                psSerializedObject.ApplyModifiedProperties();
            }
        }
    }
    //If enabled, particle system simulates all the existing particles and evolves as if the duration had passed
    public virtual void prewarmvalue(bool val)
    {
        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                SerializedObject psSerializedObject = null;
                psSerializedObject = new SerializedObject(child);

                // Reads looping as stored; when called from OnGUI, loopvalue has just applied the
                // ticked value.
                if (!psSerializedObject.FindProperty("looping").boolValue)
                {
                    ShowNotification(new GUIContent("Please enable the loop to set the prewarm"));
                }
                else
                {
                    // Writes true or false, so unticking Prewarm clears it on looping systems.
                    psSerializedObject.FindProperty("prewarm").boolValue = val;
                    psSerializedObject.ApplyModifiedProperties();
                }
            }
        }
    }
    //Sets the value for looping the particle
    public virtual void loopvalue(bool val)
    {

        foreach (GameObject selected in Selection.gameObjects)
        {
            ParticleSystem[] children = null;
            if (AffectChild) children = selected.GetComponentsInChildren<ParticleSystem>();
            else children = selected.GetComponents<ParticleSystem>();
            foreach (ParticleSystem child in children)
            {
                SerializedObject psSerializedObject = null;
                psSerializedObject = new SerializedObject(child);
                // Applied per system right away, which prewarmvalue relies on when it reads
                // looping next.
                psSerializedObject.FindProperty("looping").boolValue = val;
                psSerializedObject.ApplyModifiedProperties();
            }
        }
    }
}
