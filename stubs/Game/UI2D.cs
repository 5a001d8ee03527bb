// Stand-in for the game's 2D UI namespace, which the plug-in imports but does not use.
namespace Assets.Scripts.UI._2D;

/// <summary>
/// Holds the namespace; nothing of it is used.
/// </summary>
public static class Placeholder
{
}
