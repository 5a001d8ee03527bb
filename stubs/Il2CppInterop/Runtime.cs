// Stand-in for Il2CppInterop's runtime namespace, which the shim imports but does not use. Here
// the engine and game stand-ins are plain .NET classes, so nothing needs to be bridged.
namespace Il2CppInterop.Runtime;

/// <summary>
/// Holds the namespace; nothing of it is used.
/// </summary>
public static class Placeholder
{
}
