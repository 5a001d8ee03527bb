// Stand-in for the BepInEx 6 loader's plug-in attribute, by which the loader finds a plug-in class.
using System;

namespace BepInEx;

/// <summary>
/// Marks the class that the loader creates and loads.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class BepInPlugin : Attribute
{
    public BepInPlugin(string GUID, string Name, string Version)
    {
        this.Name = Name;
        this.Version = Version;
    }

    public string Name { get; }
    public string Version { get; }
}
