/*
 * Acts as the singleton root of the app. Init sets the server language query from
 * Property.language, asks for 30 frames per second, and registers the four screen states. Start
 * then finds the UI root for the current orientation, sets up Facebook data through the game
 * controller, and switches to the menu. The game controller, sound manager and ranking controller
 * are found by scene path on first read and then cached. CreateWebView builds web views for states
 * such as the fortune-telling screen.
 */
using UnityEngine;

public class ApplicationManager : Singleton<ApplicationManager>
{
    /// <summary>
    /// ゲームステートを管理
    /// </summary>
    private StateManager<STATE, ApplicationManager> m_StateManager = new StateManager<STATE, ApplicationManager>();

    /// <summary>
    /// UIマネージャー
    /// </summary>
    private UIManager m_UIManager;

    /// <summary>
    /// ゲームコントローラー
    /// </summary>
    private GameController m_GameController;
    
    /// <summary>
    /// サウンドマネージャー
    /// </summary>
    private SoundManager m_SoundManager;

    /// <summary>
    /// ランキング管理
    /// </summary>
    private RankingController m_RankingController;

    /// <summary>
    /// ステートマネージャー
    /// </summary>
    public StateManager<STATE,ApplicationManager> State {
        get { return m_StateManager; }
    }

    /// <summary>
    /// UIマネージャー
    /// </summary>
    public UIManager UI {
        get { return m_UIManager; }
    }

    /// <summary>
    /// ゲームコントローラー
    /// </summary>
    public GameController GameControl {
        get {
            // Until the object exists, every read calls GameObject.Find again and returns null;
            // after the first hit the cached component is returned.
            if (m_GameController == null) {

                // ゲーム シーンにあるオブジェクトからコントローラーを取得
                GameObject wControllerObject = GameObject.Find("Game/GameController");
                if (wControllerObject != null) {
                    m_GameController = wControllerObject.GetComponent<GameController>();
                }
            }
            return m_GameController;
        }
    }

    /// <summary>
    /// サウンドマネージャー
    /// </summary>
    public SoundManager Sound {
        get {
            if (m_SoundManager == null) {

                GameObject wControllerObject = GameObject.Find("Common/SoundManager");
                if (wControllerObject != null) {
                    m_SoundManager = wControllerObject.GetComponent<SoundManager>();
                }
            }
            return m_SoundManager;
        }
    }

    /// <summary>
    /// ランキング
    /// </summary>
    public RankingController Ranking {
        get {
            if (m_RankingController == null) {

                GameObject wControllerObject = GameObject.Find("Common/RankingController");
                if (wControllerObject != null) {
                    m_RankingController = wControllerObject.GetComponent<RankingController>();
                }
            }
            return m_RankingController;
        }
    }

    /// <summary>
    /// ゲーム ステートを表現する列挙型
    /// </summary>
    public enum STATE {
		/// <summary>
		/// 占い画面
		/// </summary>
		FORTUNETELLING = 0,
		/// <summary>
		/// メニュー 画面
		/// </summary>
        MENU,
		/// <summary>
		/// ランキング画面
		/// </summary>
		RANKING,
        /// <summary>
        /// ゲーム画面
        /// </summary>
        GAME
    }

	/// <summary>
	/// 現在の言語
	/// </summary>
	public static MessageData.LANGUAGE CurrentLanguage = MessageData.LANGUAGE.ENGLISH;
    
	/// <summary>
	/// アクセスサーバー用現在言語
	/// </summary>
	public static string CurrentLangQuery = "en_US";    

    protected override void Init()
    {
		// Only Japanese maps to ja_JP; every other system language gets en_US, which is also the
		// field's starting value.
		if (Property.language == SystemLanguage.Japanese) {
			CurrentLangQuery = "ja_JP";
		} else {
			CurrentLangQuery = "en_US";
		}

		Application.targetFrameRate = 30;

		// ステートへ登録
		m_StateManager.AddState(STATE.FORTUNETELLING, typeof(AppStateFortuneTelling), this);
        // Each enum value is bound to its state class, with this manager passed as the owner.
        m_StateManager.AddState(STATE.MENU, typeof(AppStateMenu), this);
		m_StateManager.AddState(STATE.GAME, typeof(AppStateGame), this);
        m_StateManager.AddState(STATE.RANKING, typeof(AppStateRanking), this);
    }

    private void Start() {

        /// UIマネージャー取得
        string wPostTelop = " Portrait";
		// LandscapeMode is read through App.GameControl, so the Game/GameController object must be
		// findable when Start runs; the leading space in the suffix produces names such as "UI
		// Root (2D) Landscape".
		if (App.GameControl.LandscapeMode) {
			wPostTelop = " Landscape";
		}

        GameObject wWiewObject = GameObject.Find("UI Root (2D)" + wPostTelop);
        // If no root of that name is found, m_UIManager stays null and UI returns null.
        if (wWiewObject != null) {
            m_UIManager = wWiewObject.GetComponent<UIManager>();
        }

        App.GameControl.SetFaceBookData();

        // The app opens on the menu.
        m_StateManager.Change(STATE.MENU);
    }

    /// <summary>
    /// Makes a web view showing the address; the page's messages go to the callback.
    /// </summary>
    public WebViewObject CreateWebView(string url, System.Action<string> callback, bool visible)
    {
        // Each call makes a separate game object that the caller must destroy, as
        // AppStateFortuneTelling.OnExit does.
        WebViewObject wWebView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        // The callback is registered before LoadURL is called.
        wWebView.Init(callback);
        wWebView.LoadURL(url);
        wWebView.SetVisibility(visible);
        return wWebView;
    }

    private void OnApplicationQuit()
    {
        // 終了時 子プロセスをすべて正常終了
        Native.ProcessKillCommit();
    }
}
