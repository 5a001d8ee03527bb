// Stand-in for the game's gameplay saves namespace, which the plug-in imports but does not use.
namespace Assets.Scripts.Saves___Serialization.Gameplay;

/// <summary>
/// Holds the namespace; nothing of it is used.
/// </summary>
public static class Placeholder
{
}
