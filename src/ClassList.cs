/// <summary>
/// The score classes, in ascending Score (GameController.GetClassList).
/// </summary>
[System.Serializable]
public class ClassList
{
	/// <summary>
	/// One class: the highest score it covers and its name "CLASS_n"
	/// </summary>
	[System.Serializable]
	public class ClassParam
	{
		public int Score;
		public string ClassName;
	}

	public ClassParam[] Param;
}
