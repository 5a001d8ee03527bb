// Stand-in for the game's enemies namespace, which the plug-in imports but does not use.
namespace Assets.Scripts.Actors.Enemies;

/// <summary>
/// Holds the namespace; nothing of it is used.
/// </summary>
public static class Placeholder
{
}
