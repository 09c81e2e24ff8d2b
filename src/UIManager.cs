using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the UI root: holds the panels, gives the texts, makes the result panels and sends the back
/// key to the panel in front.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// 遊び方
	/// </summary>
	public HowToController HowTo;

	/// <summary>
	/// ポーズメニュー
	/// </summary>
	public UIPauseMenu PauseMenu;

	/// <summary>
	/// 占い画面
	/// </summary>
	public EX2D_GUIController FortuneTelling;

	/// <summary>
	/// メニュー画面
	/// </summary>
	public EX2D_GUIController Menu;

	/// <summary>
	/// ランキング画面
	/// </summary>
	public RankingPanel Ranking;

	/// <summary>
	/// ゲーム画面 (GameUI.Instance is set only once it has been opened)
	/// </summary>
	public GameUI GameUI;

	/// <summary>
	/// Result panel, cloned by CreateResult
	/// </summary>
	public GameObject ResultPrefab;

	/// <summary>
	/// Game-over panel, cloned by CreateOver
	/// </summary>
	public GameObject OverPrefab;

	/// <summary>
	/// Open panels, the front one last
	/// </summary>
	private List<EX2D_GUIController> m_OpenControllers = new List<EX2D_GUIController>();

	/// <summary>
	/// The game's text in the current language.
	/// </summary>
	public string GetGameMessage(Message.Game_msg msg)
	{
		// English is the only language with texts (CurrentLanguage is ENGLISH).
		return MessageData.GameEnglish[msg];
	}

	/// <summary>
	/// The common text in the current language.
	/// </summary>
	public string GetCommonMessage(Message.Common_msg msg)
	{
		return MessageData.CommonEnglish[msg];
	}

	public UIResultClear CreateResult(string score, string className, bool highScore)
	{
		return CreatePanel(ResultPrefab, score, className, highScore);
	}

	public UIResultClear CreateOver(string score, string className, bool highScore)
	{
		return CreatePanel(OverPrefab, score, className, highScore);
	}

	/// <summary>
	/// Clones the panel under the UI root and fills its labels.
	/// </summary>
	private UIResultClear CreatePanel(GameObject prefab, string score, string className, bool highScore)
	{
		GameObject wPanel = (GameObject)Instantiate(prefab);
		wPanel.transform.parent = transform;
		wPanel.SetActive(true);

		UIResultClear wResult = wPanel.GetComponent<UIResultClear>();
		wResult.Score.text = score;
		wResult.ClassName.text = className;
		wResult.NewRecord.SetActive(highScore);
		return wResult;
	}

	/// <summary>
	/// Puts the panel in front.
	/// </summary>
	public void BringToFront(EX2D_GUIController controller)
	{
		m_OpenControllers.Remove(controller);
		m_OpenControllers.Add(controller);
	}

	/// <summary>
	/// Takes a closed panel out of the front order.
	/// </summary>
	public void Remove(EX2D_GUIController controller)
	{
		m_OpenControllers.Remove(controller);
	}

	void Update()
	{
		// The device's back key goes to the panel in front.
		if (Input.GetKeyDown(KeyCode.Escape) && m_OpenControllers.Count > 0) {
			m_OpenControllers[m_OpenControllers.Count - 1].OnEscape();
		}
	}
}
