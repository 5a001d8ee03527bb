// Stand-ins for the game's own menu classes, as the plug-in sees them through Il2CppInterop. They
// hold only what the plug-in, the example and the tests use. The methods that the plug-in patches
// are real, un-inlined methods, but what the game does inside them is not rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.Scripts.Saves___Serialization.Progression.Achievements;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause menu. Its main page is shown, or one window in its place.
/// </summary>
public class PauseUi : MonoBehaviour
{
    public GameObject main;
    [NonSerialized]
    GameObject window;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Pause()
    {
        gameObject.SetActive(true);
        GoToMain();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsPaused()
    {
        return gameObject.activeSelf;
    }

    public void GoToWindow(GameObject window)
    {
        GoToMain();
        main.SetActive(false);
        this.window = window;
        window.SetActive(true);
    }

    public void GoToMain()
    {
        window?.SetActive(false);
        window = null;
        main.SetActive(true);
    }
}

/// <summary>
/// The main menu's panel of achievements in progress.
/// </summary>
public class QuickQuestsWindow : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
    }
}

/// <summary>
/// One entry of the achievements panel.
/// </summary>
public class QuickQuestContainer : MonoBehaviour
{
    // Private in the game, so a copied entry starts empty.
    [NonSerialized]
    public MyAchievement currentAchievement;

    public void SetQuest(MyAchievement achievement)
    {
        currentAchievement = achievement;
    }
}

public class Window : MonoBehaviour
{
    public List<MyButton> allButtons = new List<MyButton>();
}

public class QuestsWindowNew : Window
{
    public ButtonNavigationSelectionOnly tabNavigation;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
    }
}

public class UnlocksUi : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnTabSelected(int index)
    {
    }
}

public class MainMenu : MonoBehaviour
{
    public GameObject tabUnlocks;
    public GameObject quests;
}

public class ButtonNavigationSelectionOnly : MonoBehaviour
{
    public MyButtonTabs[] buttons;
}

/// <summary>
/// The game's button, which sits beside the engine's Button on its GameObject.
/// </summary>
public abstract class MyButton : MonoBehaviour
{
    public void SetInteractable(bool interactable)
    {
        GetComponent<Button>().interactable = interactable;
    }
}

public class MyButtonNormal : MyButton
{
}

public class MyButtonTabs : MyButton
{
}

public class DataManager
{
    public static DataManager Instance;
    public Dictionary<string, MyAchievement> achievementsData = new Dictionary<string, MyAchievement>();
}
