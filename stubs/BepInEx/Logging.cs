// Stand-in for the BepInEx 6 loader's log: sources, and the console that shows their messages.
using System;
using System.Collections.Generic;

namespace BepInEx.Logging;

/// <summary>
/// The sources that the loader's console shows.
/// </summary>
public static class Logger
{
    public static List<ManualLogSource> Sources { get; } = new List<ManualLogSource>();
}

/// <summary>
/// A named log source. Only a source that has been added to Logger.Sources reaches the console,
/// one line a message, with its level and its source's name.
/// </summary>
public class ManualLogSource
{
    public ManualLogSource(string sourceName)
    {
        SourceName = sourceName;
    }

    public string SourceName { get; }

    public void LogInfo(object data) => Log("Info", data);

    public void LogError(object data) => Log("Error", data);

    void Log(string level, object data)
    {
        if (Logger.Sources.Contains(this))
        {
            Console.WriteLine($"[{level}: {SourceName}] {data}");
        }
    }
}
