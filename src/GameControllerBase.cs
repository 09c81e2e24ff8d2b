using UnityEngine;

/// <summary>
/// Base of GameController: the flows that buttons call, each running the hooks the game overrides.
/// A fade adds no art here, so its hooks run in order at once.
/// </summary>
public class GameControllerBase : MonoBehaviour
{
	/// <summary>
	/// ゲームコントローラー
	/// </summary>
	public static GameControllerBase BaseInstance;

	/// <summary>
	/// Landscape screen (false: portrait)
	/// </summary>
	public bool LandscapeMode = false;

	/// <summary>
	/// Twitter に投稿する文
	/// </summary>
	protected string m_TwitterMessage;

	/// <summary>
	/// LINE に送る文
	/// </summary>
	protected string m_LineMessage;

	/// <summary>
	/// Google+ に投稿する文
	/// </summary>
	protected string m_GooglePlusMessage;

	private string m_RankingHighScore;

	/// <summary>
	/// ランキング画面に出す自分のベスト
	/// </summary>
	public string RankingHighScore {
		get { return m_RankingHighScore; }
		protected set { m_RankingHighScore = value; }
	}

	/// <summary>
	/// アプリケーションマネージャー
	/// </summary>
	protected static ApplicationManager App {
		get { return ApplicationManager.GetInstance(); }
	}

	/// <summary>
	/// The store this build is for.
	/// </summary>
	public static string MarketName()
	{
		return "google";
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	public void GameStart()
	{
		OnCompleteGameStartFadeOut();
		OnCompleteGameStartFadeIn();
	}

	/// <summary>
	/// リトライ (pause menu and result screen)
	/// </summary>
	public void Retry()
	{
		OnRequestRetryFadeStart();
		OnCompleteRetryFadeOut();
		// Closing a closed panel changes nothing.
		App.UI.PauseMenu.Close();
		OnCompleteRetryFadeIn();
	}

	/// <summary>
	/// タイトルへ戻る (pause menu and result screen)
	/// </summary>
	public void Title()
	{
		OnRequestTitleFadeStart();
		OnCompleteTitleFadeOut();
		App.UI.PauseMenu.Close();
		App.State.Change(ApplicationManager.STATE.MENU);
	}

	/// <summary>
	/// ポーズメニューを閉じる
	/// </summary>
	public void ClosePauseMenu()
	{
		OnRequestClosePauseMenu();
		App.UI.PauseMenu.Close();
	}

	// Twitter share (menu)
	public void ShareTwitter()
	{
		OnRequestCreateTwitterMessage();
		OpenTwitter();
	}

	// Twitter share with the score (result screen)
	public void ShareResultTwitter()
	{
		OnRequestCreateResultTwitterMessage();
		OpenTwitter();
	}

	// LINE share (menu)
	public void ShareLine()
	{
		OnRequestCreateLineMessage();
		OpenLine();
	}

	// LINE share with the score (result screen)
	public void ShareResultLine()
	{
		OnRequestCreateResultLineMessage();
		OpenLine();
	}

	// Google+ share (menu)
	public void ShareGooglePlus()
	{
		OnRequestCreateGooglePlusMessage();
		OpenGooglePlus();
	}

	// Google+ share with the score (result screen)
	public void ShareResultGooglePlus()
	{
		OnRequestCreateResultGooglePlusMessage();
		OpenGooglePlus();
	}

	// Facebook share (menu)
	public void ShareFacebook()
	{
		OnRequestCreateFacebookInfo();
		OpenFacebook();
	}

	// Facebook share with the score (result screen)
	public void ShareResultFacebook()
	{
		OnRequestCreateResultFacebookInfo();
		OpenFacebook();
	}

	/// <summary>
	/// The score the ranking sends.
	/// </summary>
	public int EncordRankingSendData()
	{
		return OnRequestEncordRankingSendData();
	}

	/// <summary>
	/// One score of the ranking list as text.
	/// </summary>
	public string DecordRankingRecieveData(int data)
	{
		return OnRequestDecordRankingRecieveData(data);
	}

	/// <summary>
	/// The player's own best as text.
	/// </summary>
	public string CreateMyHighScore()
	{
		OnRequestCreateMyHighScore();
		return RankingHighScore;
	}

	// Each service's web share address, with the text escaped
	private void OpenTwitter()
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(m_TwitterMessage));
	}

	private void OpenLine()
	{
		Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(m_LineMessage));
	}

	private void OpenGooglePlus()
	{
		Application.OpenURL("https://plus.google.com/share?text=" + WWW.EscapeURL(m_GooglePlusMessage));
	}

	private void OpenFacebook()
	{
		Application.OpenURL("https://www.facebook.com/dialog/feed?link=" + WWW.EscapeURL(Facebook.LinkURL) + "&name=" + WWW.EscapeURL(Facebook.LinkName) + "&description=" + WWW.EscapeURL(Facebook.Description));
	}

	protected virtual void OnRequestCreateTwitterMessage()
	{
	}

	protected virtual void OnRequestCreateResultTwitterMessage()
	{
	}

	protected virtual void OnRequestCreateLineMessage()
	{
	}

	protected virtual void OnRequestCreateResultLineMessage()
	{
	}

	protected virtual void OnRequestCreateGooglePlusMessage()
	{
	}

	protected virtual void OnRequestCreateResultGooglePlusMessage()
	{
	}

	protected virtual void OnRequestCreateFacebookInfo()
	{
	}

	protected virtual void OnRequestCreateResultFacebookInfo()
	{
	}

	protected virtual void OnCompleteGameStartFadeOut()
	{
	}

	protected virtual void OnCompleteGameStartFadeIn()
	{
	}

	protected virtual void OnRequestRetryFadeStart()
	{
	}

	protected virtual void OnCompleteRetryFadeOut()
	{
	}

	protected virtual void OnCompleteRetryFadeIn()
	{
	}

	protected virtual void OnRequestTitleFadeStart()
	{
	}

	protected virtual void OnCompleteTitleFadeOut()
	{
	}

	protected virtual void OnRequestClosePauseMenu()
	{
	}

	protected virtual int OnRequestEncordRankingSendData()
	{
		return 0;
	}

	protected virtual string OnRequestDecordRankingRecieveData(int data)
	{
		return data.ToString();
	}

	protected virtual void OnRequestCreateMyHighScore()
	{
	}
}
