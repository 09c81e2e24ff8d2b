using UnityEngine;

/// <summary>
/// The ranking panel; RankingController fills its labels.
/// </summary>
public class RankingPanel : EX2D_GUIController
{
	/// <summary>
	/// One line per ranking entry, best first
	/// </summary>
	public UILabel RankingList;

	/// <summary>
	/// 自分のベスト
	/// </summary>
	public UILabel MyHighScore;
}
