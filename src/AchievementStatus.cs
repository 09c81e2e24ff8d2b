/// <summary>
/// An achievement's status, as the Java side gives it in JSON.
/// </summary>
public class AchievementStatus
{
	public string id;
	public bool unlocked;
}
