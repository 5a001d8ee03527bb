using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using System.Reflection;
using System.Collections.Generic;
using Il2CppInterop.Runtime;

namespace MelonLoader;

/// <summary>
/// Gives BepInEx plugins a MelonLoader-style lifecycle. Update callbacks are driven by postfixes on
/// MyTime.
/// </summary>
public class MelonMod : BasePlugin
{
    public Harmony HarmonyInstance;
    public virtual string PLUGIN_GUID => "author.game.modname";
    public virtual string PLUGIN_NAME => "Mod Name Here";
    public virtual string PLUGIN_VERSION => "0.0.1";
    public static MelonMod melonModRef;
    public static List<MelonMod> melonMods = new List<MelonMod>();
    public MelonMod() : base()
    {
        // The constructor reads the virtual property, so the Harmony id comes from whichever
        // override the runtime type provides.
        this.HarmonyInstance = new Harmony(PLUGIN_GUID);
        // melonModRef is the most recently constructed instance. The static Update and
        // FixedUpdate forward to every instance in melonMods.
        melonModRef = this;
        melonMods.Add(this);
    }

    public virtual void OnInitializeMelon()
    {
    }
    public virtual void OnLateInitializeMelon() { }
    public virtual void OnFixedUpdate() { }
    public virtual void OnUpdate() { }
    public override void Load()
    {
        // The subclass patches are applied before the MyTime hooks are installed.
        OnInitializeMelon();
        // Only the first mod installs the MyTime hooks, so each mod gets each call once.
        if (melonMods[0] == this)
        {
            // OnFixedUpdate
            var fixedUpdatePostfix = new HarmonyMethod(typeof(MelonMod).GetMethod(nameof(FixedUpdate)));
            HarmonyInstance.Patch(typeof(Assets.Scripts.Utility.MyTime).GetMethod(nameof(Assets.Scripts.Utility.MyTime.FixedUpdate)), postfix: fixedUpdatePostfix);
            // OnUpdate
            var updatePostfix = new HarmonyMethod(typeof(MelonMod).GetMethod(nameof(Update)));
            HarmonyInstance.Patch(typeof(Assets.Scripts.Utility.MyTime).GetMethod(nameof(Assets.Scripts.Utility.MyTime.Update)), postfix: updatePostfix);
        }
        // The plug-in is no Unity component, so nothing else calls Awake.
        Awake();
    }

    public void Awake()
    {
        this.OnLateInitializeMelon();
    }

    public static void FixedUpdate()
    {
        foreach (var mod in melonMods)
        {
            mod.OnFixedUpdate();
        }
    }
    public static void Update()
    {
        foreach (var mod in melonMods)
        {
            mod.OnUpdate();
        }
    }
}
