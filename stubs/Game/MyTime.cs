// Stand-in for the game's clock, whose per-frame calls the shim hooks. What the game does in them
// is not rebuilt.
using System.Runtime.CompilerServices;

namespace Assets.Scripts.Utility;

public static class MyTime
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Update()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void FixedUpdate()
    {
    }
}
