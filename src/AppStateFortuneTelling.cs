/*
 * Runs the fortune-telling screen as an application state. On entry it builds a web view whose
 * address carries the language query, orientation, bundle identifier and market, insets it by
 * margins scaled from the screen size, and opens the matching UI panel. On exit it destroys the
 * web view and closes the panel. Any page message containing "http" is passed to
 * Application.OpenURL.
 */
using UnityEngine;

public class AppStateFortuneTelling : State<ApplicationManager>
{
	/// <summary>
	/// WebViewオブジェクト
	/// </summary>
	private WebViewObject m_WebView;

	/// <summary>
	/// WebViewオブジェクトを取得、設定します。
	/// </summary>
	public WebViewObject WebView {
		set { m_WebView = value; }
		get { return m_WebView; }
	}

	public override void OnEnter()
	{
		string wTelop = "portrait";
		if (App.GameControl.LandscapeMode) {
			wTelop = "landscape";
		}

		m_WebView = App.CreateWebView(Property.ApiUrl + "ads/fortune?lang=" + ApplicationManager.CurrentLangQuery + "&version=2&app=" + Property.BundleIdentifier + "&window=" + wTelop + "&market=" + GameControllerBase.MarketName(), 	OnEvent, true);

		if (m_WebView != null) {
			// On a 1920-tall, 1080-wide screen, pLeft and pTop are 288 and pRight and pBottom are
			// 108; the int casts drop fractions.
			int pLeft = (int)(Screen.height * 0.15f);
			int pRight = (int)(Screen.width * 0.1f);
			int pBottom = (int)(Screen.width * 0.1f);
			int pTop = (int)(Screen.height * 0.15f);
			m_WebView.SetMargins (pRight, pLeft,  pBottom, pTop);
		}

		App.UI.FortuneTelling.Open ();
	}

	public override void OnExit()
	{
		if (m_WebView != null) {
			GameObject.Destroy (m_WebView.gameObject);
		}
		App.UI.FortuneTelling.Close ();
	}

	/// <summary>
	/// Handles a message from the web view.
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnEvent(string message)
	{

		//WebViewで開いたページ内からデータ受けとり
		if (message.Contains ("http")) {
			Application.OpenURL(message);
		}
	}
}
