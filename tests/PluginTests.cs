// The plug-in's jobs, driven as the loader and the game join it. As in the game, the plug-in is
// loaded once and keeps its state in statics, so these steps share one game session and run in
// order, never in parallel.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Saves___Serialization.Progression.Achievements;
using Assets.Scripts.Utility;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using MelonLoader;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Tests;

/// <summary>
/// Each step reads statics that an earlier step set, for example pause from Order(5) in Order(6) to
/// Order(8), so Order fixes the sequence and a step run alone fails.
/// </summary>
[TestFixture, NonParallelizable]
public class PluginTests
{
    static MelonMod plugin;
    static MainMenu menu;
    /// <summary>
    /// The panel's parent before QuickQuestsWindow.Start, kept so later steps can check that the
    /// copy sits where the original stood.
    /// </summary>
    static Transform panelAnchor;
    /// <summary>
    /// The original panel, which has no parent after Start and is then moved by Pause.
    /// </summary>
    static QuickQuestsWindow panel;
    static GameObject unlocksWindow;
    static GameObject questsWindow;
    /// <summary>
    /// The original B_Unlocks and B_Quests, found before Start. After Start they have no parent
    /// until the second IsPaused puts them into the pause menu.
    /// </summary>
    static GameObject unlocksButton;
    static GameObject questsButton;
    static PauseUi pause;

    [Test, Order(1)]
    public void LoadPatchesEveryGameMethodWithItsPostfix()
    {
        Type pluginType = Assembly.Load("InGameAchievements").GetTypes().Single(type => type.GetCustomAttribute<BepInPlugin>() != null);
        // The same object is used as a MelonMod for HarmonyInstance and cast to BasePlugin so the
        // loader's Load call can reach it.
        plugin = (MelonMod)Activator.CreateInstance(pluginType);
        ((BasePlugin)plugin).Load();
        // Two more mods on the same shim, loaded after the plug-in.
        var mods = new[] { new CountingMod(), new CountingMod() };
        foreach (var mod in mods)
        {
            mod.Load();
        }
        MyTime.Update();
        MyTime.FixedUpdate();
        // A single tick of MyTime must reach both later mods exactly once each, and late
        // initialization must count once, so each tuple must be (1, 1, 1).
        Assert.That(mods.Select(mod => (mod.lateInitializations, mod.updates, mod.fixedUpdates)), Is.All.EqualTo((1, 1, 1)));

        // Each hooked game method is paired with the name of the one postfix expected on it.
        var postfixes = new (MethodInfo method, string postfix)[]
        {
            (typeof(PauseUi).GetMethod("Pause"), "PausePostfix"),
            (typeof(PauseUi).GetMethod("IsPaused"), "PauseStartPostfix"),
            (typeof(QuickQuestsWindow).GetMethod("Start"), "MainMenuPostfix"),
            (typeof(QuestsWindowNew).GetMethod("Awake"), "QuestsPostfix"),
            (typeof(QuestsWindowNew).GetMethod("Start"), "QuestsStartPostfix"),
            (typeof(UnlocksUi).GetMethod("Awake"), "UnlocksPostfix"),
            (typeof(UnlocksUi).GetMethod("OnTabSelected"), "UnlocksStartPostfix"),
            (typeof(MyTime).GetMethod("Update"), "Update"),
            (typeof(MyTime).GetMethod("FixedUpdate"), "FixedUpdate"),
        };
        foreach (var (method, postfix) in postfixes)
        {
            // GetPatchInfo gives null for an unpatched method, so patch is null. SingleOrDefault
            // throws if a method carries more than one postfix.
            Patch patch = Harmony.GetPatchInfo(method)?.Postfixes.SingleOrDefault();
            // A null patch fails here with the method's name as the message, before the next line
            // reads patch.
            Assert.That(patch?.owner, Is.EqualTo(plugin.HarmonyInstance.Id), method.Name);
            Assert.That(patch.PatchMethod.Name, Is.EqualTo(postfix));
        }
    }

    [Test, Order(2)]
    public void LogGoesThroughTheLoadersLog()
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console output is captured because ManualLogSource writes only to the console, and only
        // for a source listed in Logger.Sources.
        Console.SetOut(log);
        MelonLogger.Msg("a message");
        MelonLogger.Error("an error");
        Console.SetOut(console);

        // RemoveEmptyEntries drops the empty piece after the final newline. Both lines carry the
        // plug-in's source name, whatever the MelonLogger call was.
        Assert.That(log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries),
            Is.EqualTo(new[] { "[Info: InGameAchievements] a message", "[Error: InGameAchievements] an error" }));
    }

    [Test, Order(3)]
    public void MainMenuShowsThreeAchievementsInProgressAndOpensCopies()
    {
        menu = GameMenus.BuildMainMenu();
        unlocksWindow = menu.tabUnlocks;
        questsWindow = menu.quests;
        unlocksButton = GameObject.Find("B_Unlocks");
        questsButton = GameObject.Find("B_Quests");
        panel = UnityEngine.Object.FindObjectOfType<QuickQuestsWindow>();
        panelAnchor = panel.transform.parent;
        panel.Start();

        // Of the 25 achievements, i = 5, 11, 17 and 23 are completed, which leaves 21 unfinished.
        // Indices 4 to 19 therefore exclude the top four and the last.
        var unfinished = DataManager.Instance.achievementsData.Values.Where(achievement => !achievement.IsCompleted()).OrderByDescending(achievement => achievement.GetProgress()).ToList();
        // Copied entries start with currentAchievement empty, since that field is [NonSerialized].
        // Any achievement shown here was set on the copy after it was made.
        Transform shownPanel = GameObject.Find("QuickQuests(Clone)").transform;
        MyAchievement[] shown = Children(shownPanel).Select(entry => entry.GetComponent<QuickQuestContainer>().currentAchievement).ToArray();
        Assert.Multiple(() =>
        {
            Assert.That(shownPanel.parent, Is.SameAs(panelAnchor));
            Assert.That(shown, Has.Length.EqualTo(3).And.Unique);
            // Progress ranks 5 to 20 among the unfinished.
            Assert.That(shown.Select(achievement => unfinished.IndexOf(achievement)), Is.All.InRange(4, 19));
            // The original panel, windows and buttons are left without a parent. MainMenu's fields
            // now point at the copies instead.
            Assert.That(panel.transform.parent, Is.Null);
            Assert.That(menu.tabUnlocks.name, Is.EqualTo("W_Unlocks(Clone)"));
            Assert.That(menu.quests.name, Is.EqualTo("W_Quests2NEW(Clone)"));
            Assert.That(unlocksWindow.transform.parent, Is.Null);
            Assert.That(questsWindow.transform.parent, Is.Null);
            // The copied Unlocks and Quests buttons replace the originals in the row, ahead of
            // B_Shop.
            Assert.That(Children(GameObject.Find("Main Buttons").transform).Select(button => button.name), Is.EqualTo(new[] { "B_Unlocks(Clone)", "B_Quests(Clone)", "B_Shop" }));
        });
    }

    [Test, Order(4)]
    public void LaterQuickQuestsStartLeavesTheMainMenuAsItIs()
    {
        // Start runs here on the copy, and it must not copy the panel again.
        GameObject.Find("QuickQuests(Clone)").GetComponent<QuickQuestsWindow>().Start();

        Assert.That(GameObject.Find("QuickQuests(Clone)").transform.parent, Is.SameAs(panelAnchor));
        Assert.That(GameObject.Find("QuickQuests(Clone)(Clone)"), Is.Null);
    }

    [Test, Order(5)]
    public void IsPausedBeforePauseMovesNoButtons()
    {
        pause = GameMenus.BuildPauseMenu();
        // IsPaused before any Pause must leave the detached buttons alone.
        pause.IsPaused();

        Assert.That(unlocksButton.transform.parent, Is.Null);
        Assert.That(questsButton.transform.parent, Is.Null);
    }

    [Test, Order(6)]
    public void PauseMovesThePanelAndTheWindowsIntoThePauseMenu()
    {
        pause.Pause();

        Assert.That(panel.transform.parent, Is.SameAs(pause.main.transform));
        // The panel is moved under the pause page and its anchorMax.y is set to 0.21.
        Assert.That(panel.GetComponent<RectTransform>().anchorMax.y, Is.EqualTo(0.21f));
        // The windows go under the PauseUi root, beside the pause page rather than inside it.
        Assert.That(unlocksWindow.transform.parent, Is.SameAs(pause.transform));
        Assert.That(questsWindow.transform.parent, Is.SameAs(pause.transform));
    }

    [Test, Order(7)]
    public void IsPausedPutsTheButtonsIntoThePauseMenu()
    {
        // This second IsPaused call, after Pause, is the one that moves the buttons.
        pause.IsPaused();

        Transform buttons = GameObject.Find("Buttons").transform;
        Assert.That(unlocksButton.transform.parent, Is.SameAs(buttons));
        Assert.That(questsButton.transform.parent, Is.SameAs(buttons));
        Assert.That(unlocksButton.GetComponent<Button>().interactable && questsButton.GetComponent<Button>().interactable);
        Assert.That(GameObject.Find("Pause and Buttons").GetComponent<VerticalLayoutGroup>().spacing, Is.EqualTo(-20f));
        Click(unlocksButton);
        Assert.That(unlocksWindow.activeSelf && !pause.main.activeSelf);
        // Opening Quests from Unlocks hides Unlocks, so one window at most is shown.
        Click(questsButton);
        Assert.That(questsWindow.activeSelf && !unlocksWindow.activeSelf);
    }

    [Test, Order(8)]
    public void BackReturnsToThePausePage()
    {
        pause.IsPaused();
        Click(unlocksButton);
        Click(BackButton(unlocksWindow));
        Assert.That(pause.main.activeSelf && !unlocksWindow.activeSelf);

        Click(questsButton);
        // Start runs before Back, in the game's order, as the example does.
        questsWindow.GetComponent<QuestsWindowNew>().Start();
        Click(BackButton(questsWindow));
        Assert.That(pause.main.activeSelf && !questsWindow.activeSelf);
    }

    [Test, Order(9)]
    public void QuestsStartKeepsTheFirstSevenTabs()
    {
        ButtonNavigationSelectionOnly tabs = questsWindow.GetComponent<QuestsWindowNew>().tabNavigation;

        // After Quests' Start the tab row holds only the first seven of its nine buttons, in their
        // original order.
        Assert.That(Children(tabs.transform), Is.EqualTo(tabs.buttons.Take(7).Select(tab => tab.transform)));
    }

    /// <summary>
    /// Takes a snapshot of the children, so later reparenting does not change the array.
    /// </summary>
    static Transform[] Children(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    static GameObject BackButton(GameObject window)
    {
        // QuestsWindowNew derives from Window, so GetComponent<Window> finds it on the quests
        // window. Single throws unless exactly one B_Back is listed.
        return window.GetComponent<Window>().allButtons.Single(button => button.name == "B_Back").gameObject;
    }

    static void Click(GameObject button)
    {
        // Invokes the listeners directly, without checking Button.interactable.
        button.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// A second client of the shim that only counts the lifecycle calls it receives.
    /// </summary>
    class CountingMod : MelonMod
    {
        public int lateInitializations, updates, fixedUpdates;
        public override void OnLateInitializeMelon() => lateInitializations++;
        public override void OnUpdate() => updates++;
        public override void OnFixedUpdate() => fixedUpdates++;
    }
}
