using UnityEngine;

/// <summary>
/// Achievements of Google Play, unlocked through GooglePlusService.
/// </summary>
public class GooglePlayGameService : Singleton<GooglePlayGameService>
{
	/// <summary>
	/// Unlocks the achievement once its progress reaches 100.
	/// </summary>
	public void UnlockAchievement(string id, float progress)
	{
		if (progress >= 100f) {
			GooglePlusService.GetInstance().UnlockAchievement(id);
		}
	}
}
