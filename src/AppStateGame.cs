using UnityEngine;

/// <summary>
/// The game screen: shows GameUI and starts a game.
/// </summary>
public class AppStateGame : State<ApplicationManager>
{
	public override void OnEnter()
	{
		// Opening wakes GameUI the first time, which sets GameUI.Instance for the game start.
		App.UI.GameUI.Open();
		App.GameControl.GameStart();
	}

	public override void OnExit()
	{
		App.UI.GameUI.Close();
	}
}
