using UnityEngine;

/// <summary>
/// The ranking screen: shows the panel and sends the best score.
/// </summary>
public class AppStateRanking : State<ApplicationManager>
{
	public override void OnEnter()
	{
		App.UI.Ranking.Open();
		App.Ranking.Send();
	}

	public override void OnExit()
	{
		App.UI.Ranking.Close();
	}
}
