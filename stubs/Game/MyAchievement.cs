// Stand-in for the game's achievement: a name and its progress.
namespace Assets.Scripts.Saves___Serialization.Progression.Achievements;

public class MyAchievement
{
    public string name;
    public float progress;

    /// <summary>
    /// From 0 to 1.
    /// </summary>
    public float GetProgress()
    {
        return progress;
    }

    public bool IsCompleted()
    {
        return progress >= 1f;
    }
}
