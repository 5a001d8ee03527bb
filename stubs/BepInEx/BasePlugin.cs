// Stand-in for the BepInEx 6 IL2CPP loader's plug-in base class.
namespace BepInEx.Unity.IL2CPP;

/// <summary>
/// The loader creates the plug-in and then calls Load once.
/// </summary>
public abstract class BasePlugin
{
    public abstract void Load();
}
