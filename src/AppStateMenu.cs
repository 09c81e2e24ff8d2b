using UnityEngine;

/// <summary>
/// The menu screen. Its buttons reach these methods by SendMessage to the ApplicationManager's
/// GameObject (the shares go to the game controller).
/// </summary>
public class AppStateMenu : State<ApplicationManager>
{
	public override void OnEnter()
	{
		App.UI.Menu.Open();
	}

	public override void OnExit()
	{
		App.UI.Menu.Close();
	}

	/// <summary>
	/// スタートボタン
	/// </summary>
	public void OnPushStart()
	{
		App.State.Change(ApplicationManager.STATE.GAME);
	}

	/// <summary>
	/// ランキングボタン
	/// </summary>
	public void OnPushRanking()
	{
		App.State.Change(ApplicationManager.STATE.RANKING);
	}

	/// <summary>
	/// 占いボタン
	/// </summary>
	public void OnPushFortuneTelling()
	{
		App.State.Change(ApplicationManager.STATE.FORTUNETELLING);
	}

	/// <summary>
	/// Back button of the ranking and fortune panels: back to this menu.
	/// </summary>
	public void OnPushBack()
	{
		App.State.Change(ApplicationManager.STATE.MENU);
	}
}
