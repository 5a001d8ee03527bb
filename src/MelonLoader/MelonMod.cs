using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using System.Reflection;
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
    public MelonMod() : base()
    {
        // The constructor reads the virtual property, so the Harmony id comes from whichever
        // override the runtime type provides.
        this.HarmonyInstance = new Harmony(PLUGIN_GUID);
        // The static Update and FixedUpdate forward only to the most recently constructed
        // instance.
        melonModRef = this;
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
        // OnFixedUpdate
        var fixedUpdatePostfix = new HarmonyMethod(typeof(MelonMod).GetMethod(nameof(FixedUpdate)));
        HarmonyInstance.Patch(typeof(Assets.Scripts.Utility.MyTime).GetMethod(nameof(Assets.Scripts.Utility.MyTime.FixedUpdate)), postfix: fixedUpdatePostfix);
        // OnUpdate
        var updatePostfix = new HarmonyMethod(typeof(MelonMod).GetMethod(nameof(Update)));
        HarmonyInstance.Patch(typeof(Assets.Scripts.Utility.MyTime).GetMethod(nameof(Assets.Scripts.Utility.MyTime.Update)), postfix: updatePostfix);

    }

    public void Awake()
    {
        this.OnLateInitializeMelon();
    }

    public static void FixedUpdate()
    {
        melonModRef.OnFixedUpdate();
    }
    public static void Update()
    {
        melonModRef.OnUpdate();
    }
}
