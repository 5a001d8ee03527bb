/*
 * Sends Msg and Error text to one shared BepInEx log source, which either method creates on first
 * use, names after the title attribute of the assembly holding this code, and adds to
 * Logger.Sources once.
 */
using BepInEx.Logging;
using System.Reflection;

namespace MelonLoader;

public class MelonLogger
{
    static ManualLogSource log;
    static bool logAdded = false;
    public static void Msg(string message)
    {
        if (!logAdded)
        {
            // Indexing [0] throws when the assembly has no title attribute.
            log = new ManualLogSource(((AssemblyTitleAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0]).Title);
            Logger.Sources.Add(log);
            logAdded = true;
        }
        log.LogInfo(message);
    }
    public static void Error(string message)
    {
        if (!logAdded)
        {
            log = new ManualLogSource(((AssemblyTitleAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0]).Title);
            Logger.Sources.Add(log);
            logAdded = true;
        }
        log.LogError(message);
    }
}
