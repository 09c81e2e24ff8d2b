using UnityEngine;

/// <summary>
/// The labels of the result and game-over panels.
/// </summary>
public class UIResultClear : MonoBehaviour
{
	/// <summary>
	/// ベストスコア
	/// </summary>
	public UILabel Best;

	/// <summary>
	/// スコア
	/// </summary>
	public UILabel Score;

	/// <summary>
	/// 階層名
	/// </summary>
	public UILabel ClassName;

	/// <summary>
	/// New-best mark, shown only on a new best
	/// </summary>
	public GameObject NewRecord;
}
