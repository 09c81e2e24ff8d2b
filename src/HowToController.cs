using UnityEngine;

/// <summary>
/// The how-to panel; its close button tells the object that opened it.
/// </summary>
public class HowToController : EX2D_GUIController
{
	/// <summary>
	/// 閉じるボタンの通知先
	/// </summary>
	private GameObject m_CloseButtonCallbackTarget;

	/// <summary>
	/// Sets the object that gets "OnPushCloseHowTo" when the close button is pushed.
	/// </summary>
	public void SetCloseButtonCallbackTarget(GameObject target)
	{
		m_CloseButtonCallbackTarget = target;
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnPushClose()
	{
		m_CloseButtonCallbackTarget.SendMessage("OnPushCloseHowTo");
	}
}
