/*
 * Moves the game's achievement progress panel, Quests window and Unlocks window, with their menu
 * buttons, from the main menu into the pause screen through Harmony postfixes. TryPatch, run from
 * OnInitializeMelon, looks the game types up by name and hooks their Awake, Start, Pause, IsPaused
 * and OnTabSelected methods. On the main menu, the postfixes detach each original object, keep it
 * across scene loads with DontDestroyOnLoad and leave a clone in its place; the static "new"
 * fields end up holding those originals. When the game pauses, the pause postfixes reparent the
 * kept originals under the pause screen. They also wire buttons that open the windows and back
 * buttons that return to the pause main view. All state lives in static fields, so the main-menu
 * postfixes must run before the pause ones have anything to move.
 */
using HarmonyLib;
using BepInEx;
using System.Reflection;
using System;
using MelonLoader;
using Assets.Scripts.Saves___Serialization.Gameplay;
using BepInEx.Unity.IL2CPP.Utils;
using BepInEx.Configuration;
using UnityEngine;
using Assets.Scripts.UI._2D;
using Assets.Scripts.Utility;
using Assets.Scripts.Actors.Enemies;
using UnityEngine.Events;
using Assets.Scripts.Saves___Serialization.Progression.Achievements;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SaveLoadWeapons;

/// <summary>
/// The attribute reads the constants below; being constants, they hide rather than override
/// MelonMod's virtual PLUGIN_GUID, so the Harmony instance made in the MelonMod constructor is
/// keyed by the base class value.
/// </summary>
[BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
public class InGameAchievements : MelonMod
{
    public const string PLUGIN_GUID = "ixlalor.megabonk.ingameachievements";
    public const string PLUGIN_NAME = "In-Game Achievements and Unlocks";
    public const string PLUGIN_VERSION = "0.0.3";

    static MainMenu mmenu;
    static PauseUi pauseMenu;
    /// <summary>
    /// Set by MainMenuPostfix to the first QuickQuestsWindow seen; once non-null it stops later
    /// Start calls from cloning again.
    /// </summary>
    static QuickQuestsWindow achievementsProgressWindow;
    /// <summary>
    /// First holds the clone left in the main menu, then the detached original, which PausePostfix
    /// moves under the pause window.
    /// </summary>
    static QuickQuestsWindow newAchievementsWindow;
    static UnlocksUi unlocksWindow;
    /// <summary>
    /// Holds the detached original UnlocksUi after UnlocksPostfix; the clone goes to
    /// MainMenu.tabUnlocks instead.
    /// </summary>
    static UnlocksUi newUnlocksWindow;
    static QuestsWindowNew questsWindow;
    static QuestsWindowNew newQuestsWindow;
    static MyButtonNormal questsButton;
    /// <summary>
    /// After MainMenuPostfix these hold the detached original Quests and Unlocks buttons; a parent
    /// on either marks them as already moved into the pause list.
    /// </summary>
    static MyButtonNormal newQuestsButton;
    static MyButtonNormal unlocksButton;
    static MyButtonNormal newUnlocksButton;
    static RectTransform buttonsListTransform;

    /// <summary>
    /// Asks every loaded assembly for a type with exactly this name and returns the first hit, or
    /// null when none has it; an assembly whose lookup throws is skipped.
    /// </summary>
    static Type FindType(string fullName)
    {
        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            try
            {
                var t = asm.GetType(fullName, throwOnError: false);
                if (t != null) return t;
            }
            catch { }
        }
        return null;
    }

    /// <summary>
    /// Runs after PauseUi.Pause and records the pause screen for the click handlers. The null
    /// checks below only log; a missing achievements window is the only case that stops the method.
    /// </summary>
    static void PausePostfix(PauseUi __instance)
    {
        Window pauseWindow = __instance.main.GetComponent<Window>();
        pauseMenu = __instance;

        if (newAchievementsWindow == null)
        {
            MelonLogger.Msg("Achievements Window is null. Cannot add to pause screen.");
        }
        else
        {
            if (newAchievementsWindow.transform == null)
            {
                MelonLogger.Msg("Achievements Window transform property is null.");
            }
        }
        if (pauseWindow == null)
        {
            MelonLogger.Msg("Main Pause Window is null.");
        }
        else
        {
            if (pauseWindow.transform == null)
            {
                MelonLogger.Msg("Main Pause Window transform property is null.");
            }
        }
        if (newAchievementsWindow == null)
        {
            return; // Something prevents us from adding the achivements window
        }
        // The one-argument SetParent keeps the panel's world position, while the Quests and
        // Unlocks windows below are attached with worldPositionStays false and keep their local
        // layout.
        newAchievementsWindow.transform.SetParent(pauseWindow.transform);
        RectTransform rect = newAchievementsWindow.GetComponent<RectTransform>();
        Vector2 max = rect.anchorMax;
        // Moves the panel's top anchor to 21% of the pause window's height; the bottom anchor
        // stays as it was.
        max.y = 0.21f;
        rect.anchorMax = max;

        // These windows go under the PauseUi itself, the parent that UnlocksStartPostfix and
        // QuestsStartPostfix test for before wiring their back buttons.
        newQuestsWindow.transform.SetParent(pauseMenu.transform, false);
        newUnlocksWindow.transform.SetParent(pauseMenu.transform, false);
    }

    /// <summary>
    /// Runs after PauseUi.IsPaused. It needs pauseMenu from PausePostfix and both buttons from
    /// MainMenuPostfix, and returns quietly if any of them is missing.
    /// </summary>
    static void PauseStartPostfix(PauseUi __instance)
    {
        if (newUnlocksButton == null || newQuestsButton == null || pauseMenu == null)
        {
            return;
        }
        if (newUnlocksButton.transform == null || newQuestsButton.transform == null)
        {
            return;
        }
        // MainMenuPostfix left both original buttons without a parent, so a parent here means an
        // earlier call already moved them. In that case only the Unlocks back button wiring is
        // retried, and the click listeners below are never added twice.
        if (newUnlocksButton.transform.parent != null || newQuestsButton.transform.parent != null)
        {
            UnlocksStartPostfix(newUnlocksWindow);
            return;
        }

        GameObject buttonList = GameObject.Find("Pause and Buttons");
        if (buttonList == null)
        {
            return;
        }
        VerticalLayoutGroup mainButtonsGroup = buttonList.GetComponent<VerticalLayoutGroup>();
        VerticalLayoutGroup buttonsGroup = null;

        if (mainButtonsGroup == null)
        {
            MelonLogger.Msg("Buttons list is not set. Returning");
            return;
        }
        // Takes the layout child named "Buttons"; when several match, the last one wins.
        foreach (var entity in mainButtonsGroup.m_RectChildren)
        {
            if (entity.name == "Buttons")
            {
                buttonsGroup = entity.GetComponent<VerticalLayoutGroup>();
            }
        }
        if (buttonsGroup == null)
        {
            MelonLogger.Msg("Buttons list is not set. Returning");
            return;
        }
        // sync with quests and unlocks
        mainButtonsGroup.spacing = -20.0f;
        // start end events are executing every time pause ui is shown 
        // prevent landing back to normal quests/unlocks window
        newUnlocksButton.transform.SetParent(buttonsGroup.transform, worldPositionStays: false);
        // The kept buttons are made interactable again so they respond to clicks in the pause
        // list.
        newUnlocksButton.SetInteractable(true);
        newQuestsButton.transform.SetParent(buttonsGroup.transform, worldPositionStays: false);
        newQuestsButton.SetInteractable(true);
        newUnlocksButton.GetComponent<Button>().onClick.AddListener(OnUnlocksClick);
        newQuestsButton.GetComponent<Button>().onClick.AddListener(OnQuestsClick);
    }

    /// <summary>
    /// Opens the kept Unlocks window inside the pause screen through the game's own window
    /// switching.
    /// </summary>
    static void OnUnlocksClick()
    {
        if (newUnlocksWindow == null)
        {
            MelonLogger.Msg("Unlocks window is null. Returning.");
            return;
        }

        pauseMenu.GoToWindow(newUnlocksWindow.gameObject);
    }

    /// <summary>
    /// Back action for both kept windows: QuestsStartPostfix attaches this same handler to the
    /// Quests back button, so either one returns to the pause main view.
    /// </summary>
    static void OnUnlocksExit()
    {
        pauseMenu.GoToMain();
    }

    /// <summary>
    /// Opens the kept Quests window; like OnUnlocksClick, it relies on pauseMenu having been set by
    /// PausePostfix.
    /// </summary>
    static void OnQuestsClick()
    {
        if (newQuestsWindow == null)
        {
            MelonLogger.Msg("Quests window is null. Returning.");
            return;
        }

        pauseMenu.GoToWindow(newQuestsWindow.gameObject);
    }

    /// <summary>
    /// Gives the text "null" for a null reference and the object's own ToString otherwise.
    /// </summary>
    static string ToSafeString(object obj)
    {
        if (obj != null)
        {
            return obj.ToString();
        }
        return "null";
    }

    /// <summary>
    /// Runs after QuickQuestsWindow.Start; the guard lets only the first window seen be processed,
    /// so later main menu loads reuse the kept objects and nothing is cloned twice.
    /// </summary>
    static void MainMenuPostfix(QuickQuestsWindow __instance)
    {
        if (achievementsProgressWindow != null)
        {
            return;
        }
        achievementsProgressWindow = __instance;
        Transform achievementsWindowAnchor = achievementsProgressWindow.transform.parent;
        // Both parent fields are cleared so the original becomes a root object, which
        // DontDestroyOnLoad needs in order to keep it across scene loads.
        achievementsProgressWindow.transform.parent = null;
        achievementsProgressWindow.transform.parentInternal = null;
        GameObject.DontDestroyOnLoad(achievementsProgressWindow);

        // Instantiate the achievements progress window.
        newAchievementsWindow = UnityEngine.Object.Instantiate(achievementsProgressWindow.gameObject, achievementsWindowAnchor).GetComponent<QuickQuestsWindow>();
        newAchievementsWindow.transform.SetParent(achievementsWindowAnchor);

        RectTransform rect = newAchievementsWindow.GetComponent<RectTransform>();

        // These are the anchors of the clone left in the main menu: anchorMax becomes (0, 0) and
        // anchorMin becomes (0, 0.15).
        Vector2 max = rect.anchorMax;
        max.y = 0f;
        max.x = 0f;
        rect.anchorMax = max;
        Vector2 min = rect.anchorMin;
        min.x = 0f;
        min.y = 0.15f;
        rect.anchorMin = min;

        // get random 3 achivements
        float targetProgress = 0.0f;
        List<MyAchievement> inWorkAchivements = new List<MyAchievement>();
        // Builds a 21-entry list ranked by progress. Each pass takes the incomplete, not yet
        // listed achievement with the highest GetProgress; the strict comparison against -0.1
        // admits a progress of 0 and keeps the first one found on ties. Once none remain, null
        // fills the slot. With three incomplete achievements at 0.8, 0.5 and 0.0, the list is
        // those three in that order followed by 18 nulls.
        for (int achCounter = 0; achCounter < 21; achCounter++) // start with achievements which we have most progress with
        {
            targetProgress = -0.1f;
            MyAchievement iterAchievement = null;
            foreach (var iter in DataManager.Instance.achievementsData)
            {
                if (iter.Value.GetProgress() > targetProgress && !iter.Value.IsCompleted() && !inWorkAchivements.Contains(iter.Value))
                {
                    targetProgress = iter.Value.GetProgress();
                    iterAchievement = iter.Value;
                }
            }
            if (iterAchievement != null)
            {
                inWorkAchivements.Add(iterAchievement);
            }
            else
                inWorkAchivements.Add(null);

        }

        System.Random randomGenerator = new System.Random();
        List<int> randIndex = new List<int>();
        // Three passes, with achNum 4, 5 and 6. Next(achNum, 20) yields an index from achNum to
        // 19, so the four best-progressed entries, indexes 0 to 3, are never shown. Redrawing
        // until the index is new keeps the three picks distinct.
        for (int achNum = 4; achNum < 7; achNum++)
        {
            int achievementIndex = randomGenerator.Next(achNum, 20);
            while (randIndex.Contains(achievementIndex))
            {
                achievementIndex = randomGenerator.Next(achNum, 20);
            }
            randIndex.Add(achievementIndex);
            MyAchievement achievementPresent = inWorkAchivements[achievementIndex];
            // GameObject.Find returns one active object named QuestEntry(Clone); renaming each
            // examined entry to QuestEntry(New) keeps the next Find from returning it again.
            QuickQuestContainer objectToExamine = GameObject.Find("QuestEntry(Clone)").GetComponent<QuickQuestContainer>();
            // An entry that already shows an achievement is renamed and skipped. Decrementing
            // achNum makes the loop retry the same slot, while the drawn index stays in randIndex
            // and cannot be drawn again.
            if (objectToExamine.currentAchievement != null)
            {
                objectToExamine.name = "QuestEntry(New)";
                // not added, loop again
                achNum--;
                continue;
            }
            else
            {
                // A null slot from the padded list leaves the entry's quest unchanged but still
                // renames it, so it counts as one of the three.
                if (achievementPresent != null)
                {
                    objectToExamine.SetQuest(achievementPresent);
                }
                objectToExamine.name = "QuestEntry(New)";
            }
        }

        // From here the field means the detached original, which PausePostfix later moves into the
        // pause window.
        newAchievementsWindow = achievementsProgressWindow;

        // get the MainMenu window
        mmenu = GameObject.FindObjectOfType<MainMenu>();
        // call Awake on all windows to clone all necessary data
        mmenu.tabUnlocks.GetComponent<UnlocksUi>().Awake();
        // Both Awake calls reach the patched postfixes, which store their clones in
        // mmenu.tabUnlocks and mmenu.quests, so mmenu has to be found first.
        mmenu.quests.GetComponent<QuestsWindowNew>().Awake();
        questsButton = GameObject.Find("B_Quests")?.GetComponent<MyButtonNormal>();
        unlocksButton = GameObject.Find("B_Unlocks")?.GetComponent<MyButtonNormal>();

        // Returning here leaves achievementsProgressWindow set, so the guard at the top keeps
        // later Start calls from trying the buttons again.
        if (questsButton == null)
        {
            MelonLogger.Msg("Quests button is not yet instantiated. Returning.");
            return;
        }
        if (unlocksButton == null)
        {
            MelonLogger.Msg("Unlocks button is not yet instantiated. Returning.");
            return;
        }

        // instantiate buttons for main menu to replace old buttons
        Transform questsButtonAnchor = questsButton.transform.parent;
        // As with the windows, the original button is detached, kept across scene loads and
        // replaced by a clone under the same parent.
        questsButton.transform.SetParent(null, false);
        GameObject.DontDestroyOnLoad(questsButton);
        newQuestsButton = UnityEngine.Object.Instantiate(questsButton.gameObject, questsButtonAnchor).GetComponent<MyButtonNormal>();

        Transform unlocksButtonAnchor = unlocksButton.transform.parent;
        unlocksButton.transform.SetParent(null, false);
        GameObject.DontDestroyOnLoad(unlocksButton);
        newUnlocksButton = UnityEngine.Object.Instantiate(unlocksButton.gameObject, unlocksButtonAnchor).GetComponent<MyButtonNormal>();

        // store other buttons in place
        MyButtonNormal otherButton = GameObject.Find("B_Shop").GetComponent<MyButtonNormal>();
        // B_Shop is taken out and put back last; because SetParent appends a child at the end, the
        // two clones end up before it.
        otherButton.transform.SetParent(null, false);
        // replace the old unlocks
        newUnlocksButton.transform.SetParent(unlocksButtonAnchor);
        // After each clone is reparented, the field switches to the original, which
        // PauseStartPostfix later moves into the pause list; the Quests clone is also placed under
        // the Unlocks anchor.
        newUnlocksButton = unlocksButton;
        // replace the old quests
        newQuestsButton.transform.SetParent(unlocksButtonAnchor);
        newQuestsButton = questsButton;
        // return other buttons
        otherButton.transform.SetParent(unlocksButtonAnchor, false);
    }

    /// <summary>
    /// Runs after QuestsWindowNew.Awake, but only for the instance named W_Quests2NEW and only
    /// once. Its original is detached and kept, and the clone is handed to MainMenu.quests, so
    /// mmenu must already be set.
    /// </summary>
    static void QuestsPostfix(QuestsWindowNew __instance)
    {
        if (__instance.name != "W_Quests2NEW")
        {
            return;
        }

        if (questsWindow != null)
        {
            return;
        }
        questsWindow = __instance;

        Transform questsWindowAnchor = questsWindow.transform.parent;
        questsWindow.transform.SetParent(null, false);
        GameObject.DontDestroyOnLoad(questsWindow);

        // Instantiate the quests window.
        GameObject instantiatedQuestsWindow = UnityEngine.Object.Instantiate(questsWindow.gameObject, questsWindowAnchor);
        newQuestsWindow = instantiatedQuestsWindow.GetComponent<QuestsWindowNew>();
        newQuestsWindow.transform.SetParent(questsWindowAnchor);

        mmenu.quests = instantiatedQuestsWindow;
        // newQuestsWindow ends as the kept original, the window that OnQuestsClick opens in the
        // pause screen.
        newQuestsWindow = questsWindow;
    }

    /// <summary>
    /// Follows the QuestsPostfix pattern for UnlocksUi without a name filter: the first instance
    /// woken is detached and kept, and its clone becomes MainMenu.tabUnlocks.
    /// </summary>
    static void UnlocksPostfix(UnlocksUi __instance)
    {
        if (unlocksWindow != null)
        {
            return;
        }

        // Clearing the flag lets UnlocksStartPostfix wire the back button of the newly kept
        // window.
        unlocksBackEvtListenerSet = false;
        unlocksWindow = __instance;

        Transform unlocksWindowAnchor = unlocksWindow.transform.parent;
        unlocksWindow.transform.SetParent(null, false);
        GameObject.DontDestroyOnLoad(unlocksWindow);

        // Instantiate the unlocks window.
        GameObject instantiatedUnlocksWindow = UnityEngine.Object.Instantiate(unlocksWindow.gameObject, unlocksWindowAnchor);
        newUnlocksWindow = instantiatedUnlocksWindow.GetComponent<UnlocksUi>();
        newUnlocksWindow.transform.SetParent(unlocksWindowAnchor);

        mmenu.tabUnlocks = instantiatedUnlocksWindow;
        newUnlocksWindow = unlocksWindow;
    }

    /// <summary>
    /// Runs after UnlocksUi.OnTabSelected and is also called from PauseStartPostfix. It attaches
    /// OnUnlocksExit to the kept window's B_Back button once, and only when the instance sits
    /// directly under the pause screen, where PausePostfix puts it.
    /// </summary>
    static void UnlocksStartPostfix(UnlocksUi __instance)
    {
        if (unlocksBackEvtListenerSet)
        {
            return;
        }

        if (newUnlocksWindow != null && pauseMenu != null && __instance.transform.parent == pauseMenu.transform)
        {
            MyButton backButtonInUnlocks = null;
            foreach (MyButton btn in newUnlocksWindow.GetComponent<Window>().allButtons)
            {
                if (btn.name == "B_Back")
                {
                    backButtonInUnlocks = btn;
                    break;
                }
            }

            // Without a B_Back button the flag stays false, so the next call searches again.
            if (backButtonInUnlocks == null)
            {
                return;
            }

            backButtonInUnlocks.GetComponent<Button>().onClick.AddListener(OnUnlocksExit);
            unlocksBackEvtListenerSet = true;
        }
    }

    /// <summary>
    /// Runs after QuestsWindowNew.Start. It keeps no flag, so the back listener is added on each
    /// run that finds the window under the pause screen.
    /// </summary>
    static void QuestsStartPostfix(QuestsWindowNew __instance)
    {
        if (newQuestsWindow != null && pauseMenu != null && __instance.transform.parent == pauseMenu.transform)
        {
            MyButton backButtonInQuests = null;
            foreach (MyButton btn in newQuestsWindow.GetComponent<Window>().allButtons)
            {
                if (btn.name == "B_Back")
                {
                    backButtonInQuests = btn;
                    break;
                }
            }

            if (backButtonInQuests == null)
            {
                MelonLogger.Msg("Back button is null. Returning.");
                return;
            }

            backButtonInQuests.GetComponent<Button>().onClick.AddListener(OnUnlocksExit);
        }

        // Applies to every instance whose Start runs: tab buttons from index 7 on are detached, so
        // only the first seven stay in the tab row.
        int i = 0;
        foreach (MyButtonTabs btnTab in __instance.tabNavigation.buttons)
        {
            if (i > 6)
            {
                btnTab.transform.SetParent(null, false);
            }
            i++;
        }
    }

    /// <summary>
    /// Names of the game types and methods that TryPatch looks up at run time and patches with the
    /// matching postfix.
    /// </summary>
    string PauseTypeName = "PauseUi";
    string PauseMethodName = "Pause";
    string PauseStartMethodName = "IsPaused";
    string MainMenuTypeName = "QuickQuestsWindow";
    string MainMenuMethodName = "Start";
    string QuestsTypeName = "QuestsWindowNew";
    string QuestsMethodName = "Awake";
    string QuestsStartMethodName = "Start";
    string UnlocksTypeName = "UnlocksUi";
    string UnlocksMethodName = "Awake";
    string UnlocksStartMethodName = "OnTabSelected";

    /// <summary>
    /// Each type is found by name, and each method is looked up as an instance method of any
    /// visibility, then patched with the static non-public postfix of the same role. Lookups go in
    /// a fixed order: Pause, IsPaused, QuickQuestsWindow.Start, QuestsWindowNew Awake and Start,
    /// then UnlocksUi Awake and OnTabSelected. The first missing type or method logs an error and
    /// returns, leaving every later hook unpatched.
    /// </summary>
    private void TryPatch()
    {
        Type type = FindType(PauseTypeName);
        if (type == null)
        {
            MelonLogger.Error($"Type not found: {PauseTypeName}");
            return;
        }
        MethodInfo method = type.GetMethod(PauseMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            MelonLogger.Error($"Method not found: {type.FullName}.{PauseMethodName}()");
            return;
        }

        var pausePostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(PausePostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(method, postfix: pausePostfix);
        MethodInfo startMethod = type.GetMethod(PauseStartMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (startMethod == null)
        {
            MelonLogger.Error($"Method not found: {type.FullName}.{PauseStartMethodName}()");
            return;
        }

        var pauseStartPostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(PauseStartPostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(startMethod, postfix: pauseStartPostfix);

        Type quickType = FindType(MainMenuTypeName);
        if (quickType == null)
        {
            MelonLogger.Error($"Type not found: {MainMenuTypeName}");
            return;
        }
        MethodInfo quickWindowStart = quickType.GetMethod(MainMenuMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (quickWindowStart == null)
        {
            MelonLogger.Error($"Method not found: {quickType.FullName}.{MainMenuMethodName}()");
            return;
        }

        var mainMenuPostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(MainMenuPostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(quickWindowStart, postfix: mainMenuPostfix);

        Type questType = FindType(QuestsTypeName);
        if (questType == null)
        {
            MelonLogger.Error($"Type not found: {QuestsTypeName}");
            return;
        }
        MethodInfo questsMethod = questType.GetMethod(QuestsMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (questsMethod == null)
        {
            MelonLogger.Error($"Method not found: {questType.FullName}.{QuestsMethodName}()");
            return;
        }

        var questsPostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(QuestsPostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(questsMethod, postfix: questsPostfix);
        MethodInfo questsStartMethod = questType.GetMethod(QuestsStartMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (questsStartMethod == null)
        {
            MelonLogger.Error($"Method not found: {questType.FullName}.{QuestsStartMethodName}()");
            return;
        }

        var questsStartPostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(QuestsStartPostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(questsStartMethod, postfix: questsStartPostfix);

        Type unlockType = FindType(UnlocksTypeName);
        if (unlockType == null)
        {
            MelonLogger.Error($"Type not found: {UnlocksTypeName}");
            return;
        }
        MethodInfo unlocksMethod = unlockType.GetMethod(UnlocksMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (unlocksMethod == null)
        {
            MelonLogger.Error($"Method not found: {unlockType.FullName}.{UnlocksMethodName}()");
            return;
        }

        var unlocksPostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(UnlocksPostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(unlocksMethod, postfix: unlocksPostfix);
        MethodInfo unlocksStartMethod = unlockType.GetMethod(UnlocksStartMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (unlocksStartMethod == null)
        {
            MelonLogger.Error($"Method not found: {unlockType.FullName}.{UnlocksStartMethodName}()");
            return;
        }

        var unlocksStartPostfix = new HarmonyMethod(typeof(InGameAchievements).GetMethod(
            nameof(UnlocksStartPostfix), BindingFlags.Static | BindingFlags.NonPublic));
        HarmonyInstance.Patch(unlocksStartMethod, postfix: unlocksStartPostfix);
    }

    /// <summary>
    /// MelonMod.Load calls this before its own time hooks and before OnLateInitializeMelon.
    /// </summary>
    public override void OnInitializeMelon()
    {
        TryPatch();
    }

    public static string savesDirectory = "BepInEx\\plugins\\InGameAchievements\\";
    /// <summary>
    /// Set once UnlocksStartPostfix has hooked the Unlocks back button; UnlocksPostfix clears it
    /// for a newly kept window.
    /// </summary>
    static bool unlocksBackEvtListenerSet = false;
}
