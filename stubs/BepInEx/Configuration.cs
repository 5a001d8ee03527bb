// Stand-in for the BepInEx 6 loader's configuration namespace, which the plug-in imports but does
// not use.
namespace BepInEx.Configuration;

/// <summary>
/// Holds the namespace; nothing of it is used.
/// </summary>
public static class Placeholder
{
}
