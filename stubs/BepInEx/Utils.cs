// Stand-in for the BepInEx 6 IL2CPP loader's Utils namespace, which the plug-in imports but does
// not use.
namespace BepInEx.Unity.IL2CPP.Utils;

/// <summary>
/// Holds the namespace; nothing of it is used.
/// </summary>
public static class Placeholder
{
}
