using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Sends the best score to the ranking server and shows the list it answers on the ranking panel.
/// </summary>
public class RankingController : MonoBehaviour
{
	/// <summary>
	/// Whether the last send reached the server
	/// </summary>
	public bool IsSendSuccess;

	/// <summary>
	/// Sends the score (as the ranking screen opens).
	/// </summary>
	public void Send()
	{
		StartCoroutine(SendCoroutine());
	}

	private IEnumerator SendCoroutine()
	{
		GameController.RankingFlag = true;
		GameControllerBase wGame = GameControllerBase.BaseInstance;
		UIManager wUI = ApplicationManager.GetInstance().UI;

		PostData wPost = new PostData();
		wPost.UserID = SystemInfo.deviceUniqueIdentifier;
		wPost.UniqueID = SystemInfo.deviceUniqueIdentifier;
		wPost.Service = GameControllerBase.MarketName();
		JsonData wBody = JsonMapper.ToObject(JsonMapper.ToJson(wPost));
		wBody["Score"] = wGame.EncordRankingSendData();

		Dictionary<string, string> wHeaders = new Dictionary<string, string>();
		wHeaders["Content-Type"] = "application/json";
		WWW wWWW = new WWW(Property.ApiUrl + "ranking", Encoding.UTF8.GetBytes(wBody.ToJson()), wHeaders);
		yield return wWWW;

		// The answer is the top of the list, best first: [{"UserID":"...","Score":123}, ...]
		string wList = "";
		IsSendSuccess = wWWW.error == null;
		if (IsSendSuccess) {
			JsonData wRanking = JsonMapper.ToObject(wWWW.text);
			for (int i = 0; i < wRanking.Count; i++) {
				if (i > 0) {
					wList += wUI.GetCommonMessage(Message.Common_msg.LINE_FEED);
				}
				wList += (i + 1) + ". " + wGame.DecordRankingRecieveData((int)wRanking[i]["Score"]);
			}
		} else {
			Debug.Log("[RankingController] send failed: " + wWWW.error);
		}
		wUI.Ranking.RankingList.text = wList;
		wUI.Ranking.MyHighScore.text = wGame.CreateMyHighScore();

		GameController.RankingFlag = false;
	}
}
