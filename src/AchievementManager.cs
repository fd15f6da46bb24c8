using UnityEngine;

/// <summary>
/// Keeps the current player's achievement totals and unlocked achievements in PlayerPrefs.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	public static AchievementManager Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void AddValue(AchievementCategory category, int value)
	{
		string key = GameRun.CurrentPlayer + "-" + category;
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + value);
	}

	public void UnlockAchievement(string id)
	{
		PlayerPrefsX.SetBool(GameRun.CurrentPlayer + "-" + id, true);
	}
}
