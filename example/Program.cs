// The host's part, and no more: loads the plug-in as the loader does, then drives the stand-in
// game's menus in the game's order and prints what a player would see at each step.
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Utility;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using UnityEngine;
using UnityEngine.UI;

namespace Example;

static class Program
{
    static void Main()
    {
        // The loader: finds the class marked [BepInPlugin] in the plug-in, creates it and loads it.
        Type pluginType = Assembly.Load("InGameAchievements").GetTypes().Single(type => type.GetCustomAttribute<BepInPlugin>() != null);
        ((BasePlugin)Activator.CreateInstance(pluginType)).Load();
        BepInPlugin plugin = pluginType.GetCustomAttribute<BepInPlugin>();
        Console.WriteLine($"Loaded {plugin.Name} {plugin.Version}");

        // 1. The main menu.
        MainMenu menu = GameMenus.BuildMainMenu();
        GameObject unlocksWindow = menu.tabUnlocks;
        GameObject questsWindow = menu.quests;
        QuickQuestsWindow panel = UnityEngine.Object.FindObjectOfType<QuickQuestsWindow>();
        panel.Start();
        Transform shownPanel = GameObject.Find("QuickQuests(Clone)").transform;
        Console.WriteLine("Main menu panel: " + string.Join(", ", Children(shownPanel).Select(entry => entry.GetComponent<QuickQuestContainer>().currentAchievement).Select(achievement => $"{achievement.name} ({achievement.GetProgress():P0})")));
        Console.WriteLine("Main menu buttons: " + Names(GameObject.Find("Main Buttons").transform));
        Console.WriteLine($"Main menu opens {menu.tabUnlocks.name} and {menu.quests.name}");

        // 2. The pause menu, as the game's frames call it.
        PauseUi pause = GameMenus.BuildPauseMenu();
        pause.Pause();
        pause.IsPaused();
        pause.IsPaused();
        Console.WriteLine($"Paused: the achievements panel sits in {panel.transform.parent.name}; {unlocksWindow.name} and {questsWindow.name} sit in {questsWindow.transform.parent.name}");
        Console.WriteLine("Pause buttons: " + Names(GameObject.Find("Buttons").transform));

        // 3. Unlocks, then its Back.
        Click(GameObject.Find("B_Unlocks"));
        Console.WriteLine("After Unlocks: " + Shown(pause.main, unlocksWindow, questsWindow));
        Click(BackButton(unlocksWindow));
        Console.WriteLine("After Back: " + Shown(pause.main, unlocksWindow, questsWindow));

        // 4. Quests, its Start, then its Back.
        Click(GameObject.Find("B_Quests"));
        questsWindow.GetComponent<QuestsWindowNew>().Start();
        Console.WriteLine("After Quests: " + Shown(pause.main, unlocksWindow, questsWindow));
        Click(BackButton(questsWindow));
        Console.WriteLine("After Back: " + Shown(pause.main, unlocksWindow, questsWindow));
        Console.WriteLine($"Quest tabs left: {questsWindow.GetComponent<QuestsWindowNew>().tabNavigation.transform.childCount}");

        // 5. A frame of the game's clock.
        MyTime.Update();
        MyTime.FixedUpdate();
        Console.WriteLine("Ticked MyTime.Update and MyTime.FixedUpdate");
    }

    static Transform[] Children(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    static string Names(Transform parent)
    {
        return string.Join(", ", Children(parent).Select(child => child.name));
    }

    static string Shown(params GameObject[] pages)
    {
        return string.Join(", ", pages.Where(page => page.activeSelf).Select(page => page.name));
    }

    static GameObject BackButton(GameObject window)
    {
        return window.GetComponent<Window>().allButtons.Single(button => button.name == "B_Back").gameObject;
    }

    static void Click(GameObject button)
    {
        button.GetComponent<Button>().onClick.Invoke();
    }
}
