// Stand-in for the game's scenes: builds the main menu and the pause menu in code, with the object
// names by which the plug-in finds them. The example and the tests both use it.
using System.Linq;
using Assets.Scripts.Saves___Serialization.Progression.Achievements;
using UnityEngine;
using UnityEngine.UI;

public static class GameMenus
{
    /// <summary>
    /// Also fills DataManager.Instance with 25 achievements. Every sixth is completed, and the
    /// others have distinct progress from 0 to 0.96.
    /// </summary>
    public static MainMenu BuildMainMenu()
    {
        DataManager.Instance = new DataManager();
        for (int i = 0; i < 25; i++)
        {
            DataManager.Instance.achievementsData[$"ACH_{i}"] = new MyAchievement { name = $"Achievement {i}", progress = i % 6 == 5 ? 1f : i * 7 % 25 / 25f };
        }
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();

        menu.tabUnlocks = Child(menu.gameObject, "W_Unlocks");
        menu.tabUnlocks.AddComponent<UnlocksUi>();
        menu.tabUnlocks.AddComponent<Window>().allButtons.Add(AddButton<MyButtonNormal>(menu.tabUnlocks, "B_Back"));
        menu.tabUnlocks.SetActive(false);

        menu.quests = Child(menu.gameObject, "W_Quests2NEW");
        QuestsWindowNew quests = menu.quests.AddComponent<QuestsWindowNew>();
        quests.allButtons.Add(AddButton<MyButtonNormal>(menu.quests, "B_Back"));
        quests.tabNavigation = Child(menu.quests, "Tabs").AddComponent<ButtonNavigationSelectionOnly>();
        quests.tabNavigation.buttons = Enumerable.Range(0, 9).Select(i => AddButton<MyButtonTabs>(quests.tabNavigation.gameObject, $"Tab {i}")).ToArray();
        menu.quests.SetActive(false);

        GameObject row = Child(menu.gameObject, "Main Buttons");
        AddButton<MyButtonNormal>(row, "B_Quests");
        AddButton<MyButtonNormal>(row, "B_Unlocks");
        AddButton<MyButtonNormal>(row, "B_Shop");

        // The entries as the game's QuickQuestsWindow.Start leaves them, each showing one achievement.
        GameObject panel = Child(menu.gameObject, "QuickQuests");
        panel.AddComponent<QuickQuestsWindow>();
        foreach (MyAchievement achievement in DataManager.Instance.achievementsData.Values.Take(3))
        {
            Child(panel, "QuestEntry(Clone)").AddComponent<QuickQuestContainer>().SetQuest(achievement);
        }
        return menu;
    }

    /// <summary>
    /// The pause menu is hidden until PauseUi.Pause.
    /// </summary>
    public static PauseUi BuildPauseMenu()
    {
        PauseUi pause = new GameObject("PauseUi").AddComponent<PauseUi>();
        pause.main = Child(pause.gameObject, "Pause Page");
        pause.main.AddComponent<Window>();
        GameObject pauseAndButtons = Child(pause.main, "Pause and Buttons");
        pauseAndButtons.AddComponent<VerticalLayoutGroup>();
        GameObject buttons = Child(pauseAndButtons, "Buttons");
        buttons.AddComponent<VerticalLayoutGroup>();
        AddButton<MyButtonNormal>(buttons, "B_Resume");
        pause.gameObject.SetActive(false);
        return pause;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static T AddButton<T>(GameObject parent, string name) where T : MyButton
    {
        GameObject button = Child(parent, name);
        button.AddComponent<Button>();
        return button.AddComponent<T>();
    }
}
