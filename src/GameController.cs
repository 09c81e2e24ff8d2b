/*
 * Drives the game's top-level flow. A state manager switches among the WAIT, INIT, PAUSE and
 * RESULT states, and overrides of base-class callbacks handle the start, retry and title fades,
 * build the share texts and supply ranking values. Start loads save data, hides the play region
 * and enters WAIT; the start fade-out then enters INIT, shows the region and starts the character.
 * Pausing stores the current state in PrevState and stops time, and closing the pause menu
 * restores time and returns to PrevState. Per-run values sit in static fields, so state and UI
 * classes read them without holding a reference.
 */
using UnityEngine;

public class GameController : GameControllerBase
{
	//ステートマネージャ
	StateManager<STATE,GameController> m_StateManager = new StateManager<STATE, GameController>();
	
	public GameObject GameRegion;
	
	/// <summary>
	/// Assigned in Awake, so other objects can use it from their own Start onward.
	/// </summary>
	public static GameController Instance;
	
	//ポーズフラグ
	public static bool Pause=false;
	
	//ランキング送信中フラグ（フッターが押せないように）
	public static bool RankingFlag=false;
	//ゲーム回数
	public static int GameCount;
	//スコア
	public static int Score=0;
	//ゲームオーバーフラグ
	public static bool GameOverFlag=false;
	//ゲーム開始フラグ
	public static bool GameStartFlag=false;
	//実績ボム取得用
	public static int BombCount=0;
	//実績鶴ハシゴ取得用
	public static int TsuruhasiCount=0;
	//いかーつ種類数判定
	public static bool EnemyFlag=false;
	//カクトゲアイテム種類数判定
	public static bool ThornFlag = false;
	
	
	//ゲーム状態
	public enum STATE
	{
		WAIT	,	//通常
		INIT	,	//初期化
		PAUSE	,	//ポーズ
	    RESULT  ,// リザルト画面
		/// <summary>
		/// NUM is never registered as a state. It serves as the count and as the "nothing stored"
		/// marker for PrevState.
		/// </summary>
		NUM		,	//最大
	}
	
	//階層クラスリスト
	[SerializeField]ClassList m_ClassList;
	
	public GameObject ResultPanel;
	
	//ポーズに入る前の状態
	public static STATE PrevState = STATE.NUM;
	
	
	public void ChangeState(STATE state)
	{
		m_StateManager.Change(state);
	}
	
	
	public STATE GetCurrentStateNo()
	{
		return m_StateManager.CurrentStateNo;
	}
	
	void Awake()
	{
		Instance = this;
		
		BaseInstance = this;
	}
	

	// Use this for initialization
	void Start () {
		
		// Runs before any state is entered, so the states see the loaded scores.
		CustomSaveData.Load();
		
		// The play region stays hidden until the start or retry fade-out shows it again.
		GameRegion.SetActive(false);
		
		//各ステートを登録
		m_StateManager.AddState( STATE.WAIT    , typeof(Game_State_Wait)    , this );	//通常
		m_StateManager.AddState( STATE.INIT    , typeof(Game_State_Init)    , this );	//初期化
		m_StateManager.AddState( STATE.PAUSE   , typeof(Game_State_Pause)   , this );	//ポーズ
		m_StateManager.AddState(STATE.RESULT, typeof(Game_State_Result), this); // リザルト画面
		
		//初期ステートを設定
		m_StateManager.Change( STATE.WAIT );
	}
	
	/// <summary>
	/// Resets Score, PrevState and GameOverFlag, hides the play region, returns to WAIT and
	/// destroys the panel made by the result state. BombCount, TsuruhasiCount, EnemyFlag and
	/// ThornFlag are left as they are.
	/// </summary>
	public void GameClear()
	{
		Score = 0;
		GameController.PrevState = STATE.NUM;
		GameOverFlag = false;
		GameRegion.SetActive(false);
		
		ChangeState(STATE.WAIT);
		
		Destroy(ResultPanel);
	}
	
	
	void OnApplicationPause( bool pause )
	{
		// Only on resume (pause is false) are the game count and ranking flag reported as page
		// views.
		if(!pause)
		{
		   Native.TrackPageView("/G/" + GameController.GameCount);
		   Native.TrackPageView("/R/" + GameController.RankingFlag);
		}
	}
	
	void OnApplicationQuit(){
		Native.ProcessKillCommit();
	}
	
	public void SetFaceBookData()
	{
		Facebook.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		Facebook.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	public void ApplyPause()
	{
		// The state is read before the switch to PAUSE; if the switch came first, PrevState would
		// hold PAUSE and closing the menu could not return to play.
		STATE state = Instance.GetCurrentStateNo();
		App.Sound.PlaySE("OK",-1.0f,0.0f,false);
		// With timeScale at 0, time-scaled motion halts while the menu is open. The close, retry
		// and title paths set it back to 1.
		Time.timeScale = 0.0f;
		App.UI.PauseMenu.Open();
		GameController.Pause= true;
		
		//現在の状態をpauseに入る前の状態に上書きいて退避
		GameController.PrevState = state;
		Instance.ChangeState(STATE.PAUSE);
	}

	protected override void OnRequestCreateTwitterMessage ()
	{
		// Builds the common share text, followed by the store link, a line feed and the hash tag.
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG)+App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL)+App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED)+App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
	}
	
	protected override void OnRequestCreateResultTwitterMessage ()
	{
		// The result variant puts the current Score between two message parts: parts "A" and "B"
		// with a Score of 42 give "A42B", followed by the link, line feed and tag.
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GameController.Score + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL)+App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED)+App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
	}
	
	protected override void OnRequestCreateLineMessage ()
	{
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG)+App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
	protected override void OnRequestCreateResultLineMessage ()
	{
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GameController.Score + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
	protected override void OnRequestCreateGooglePlusMessage ()
	{
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG)+App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
	protected override void OnRequestCreateResultGooglePlusMessage ()
	{
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GameController.Score + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
	protected override void OnRequestCreateFacebookInfo ()
	{
		Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG);
	}
	
	protected override void OnRequestCreateResultFacebookInfo ()
	{
		Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GameController.Score + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG);
	}
	
	protected override void OnCompleteGameStartFadeOut ()
	{	
		Debug.Log("OnCompleteGameStartFadeOut");
		// Entering INIT marks active play, and GameUI.PressPause allows pausing only in INIT.
		m_StateManager.Change(STATE.INIT);
		GameRegion.SetActive(true);
		Character.GetInstance().GameStart();
	}
	
	protected override void OnCompleteGameStartFadeIn ()
	{
		GameStartFlag = true;
	}
	
	protected override void OnRequestRetryFadeStart ()
	{
		Time.timeScale = 1.0f;
		App.Sound.StopBGM("",0.0f,SoundManager.SOUND_KIND.BGM_00);
	}
	
	protected override void OnCompleteRetryFadeOut ()
	{
		// Resets as GameClear does, which passes through WAIT, then moves straight on to INIT and
		// restarts the character with the region shown.
		Time.timeScale = 1.0f;
		GameController.PrevState = STATE.NUM;
		SetPause(false);
		GameClear();
		ChangeState(STATE.INIT);
		GameRegion.SetActive(true);
		Character.GetInstance().GameStart();
	}
	
	protected override void OnCompleteRetryFadeIn ()
	{
	}
	
	protected override void OnRequestTitleFadeStart ()
	{
		Time.timeScale = 1.0f;
		App.Sound.StopBGM("",0.0f,SoundManager.SOUND_KIND.BGM_00);
	}
	
	protected override void OnCompleteTitleFadeOut ()
	{
		// Turns ads back on. The game then ends in WAIT with the play region hidden by GameClear.
		Native.enableAds(true);
		
		GameController.PrevState = STATE.NUM;
		SetPause(false);
		GameClear();
		ChangeState(STATE.WAIT);
	}
	
	protected override void OnRequestClosePauseMenu ()
	{
		Time.timeScale = 1.0f;
		// Returns to the state that ApplyPause stored before entering PAUSE.
		ChangeState(PrevState);
	}
	
	protected override int OnRequestEncordRankingSendData ()
	{
		// Sends the local high score. The result state raises this value and resets it to 0 on
		// exit after a successful ranking send.
		return CustomSaveData.save_field.localHighScore;
	}
	
	protected override string OnRequestDecordRankingRecieveData (int data)
	{
		// A received value is shown as the number followed by the unit text.
		return data + App.UI.GetGameMessage(Message.Game_msg.UNIT);
	}
	
	protected override void OnRequestCreateMyHighScore ()
	{
		// The displayed best is the saved highScore followed by the unit text.
		RankingHighScore = CustomSaveData.save_field.highScore + App.UI.GetGameMessage(Message.Game_msg.UNIT);
	}

	public ClassList ClassList
	{
		get{return m_ClassList;}
	}
	/// <summary>
	/// Scans the class list in order and returns the first entry whose Score threshold is at least
	/// the score. With ascending thresholds of 10, 50 and 100, a score of 30 picks the second
	/// entry.
	/// </summary>
	public string GetClassList(int score)
	{
		for( int ite=0; ite < m_ClassList.Param.Length; ++ite ) {
			if( this.ClassList.Param[ite].Score >= score )
			{
				// "CLASS_3" maps to Game_msg CLASS_3 (CLASS_0 + 3). A name whose remainder is not an
				// integer makes int.Parse throw.
				return App.UI.GetGameMessage(Message.Game_msg.CLASS_0+int.Parse(this.ClassList.Param[ite].ClassName.Replace("CLASS_",string.Empty)));
			}
		}
		
		// A score above every threshold uses the last index, so 5 entries give Game_msg CLASS_4.
		return App.UI.GetGameMessage(Message.Game_msg.CLASS_0+(m_ClassList.Param.Length-1));
	}
	
	
	/// <summary>
	/// The flag is written only when an instance exists; otherwise the call does nothing.
	/// </summary>
	public static void SetPause(bool pause)
	{
		if(Instance != null)
		{
			GameController.Pause = pause;
		}
	}
	
	public static bool CheckPause()
	{
		return GameController.Pause;
	}
}
