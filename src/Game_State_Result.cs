/*
 * Result-screen state, entered through GameController.ChangeState(RESULT). OnEnter updates the
 * saved counters and best scores, may open the review prompt, builds either a clear or a game-over
 * panel, saves, unlocks achievements by threshold and starts the result sound. Update, while the
 * state is WAIT, starts the result BGM once the jingle stops and then moves to READY. OnExit
 * clears the local best after a successful ranking send and stops the result sound.
 */
using UnityEngine;

public class Game_State_Result : State<GameController> {

	public enum STATE
	{
		WAIT,
		READY,
		NUM,
	}
	
	STATE m_State = STATE.WAIT;
	int m_hSound;
	

	// Constructor
	public Game_State_Result() {
	}

	public override void OnEnter(){
		//ゲーム結果数をカウント
		if(CustomSaveData.save_field.resultCount <= 100 ){
			CustomSaveData.save_field.resultCount = CustomSaveData.save_field.resultCount + 1;
		}
		
		//リザルトが5点以上またレビュー評価済みでなければ
		int score = GameController.Score;
		if(score >= 5 && CustomSaveData.save_field.reviewFlag == false){
			// Counts qualifying results in PlayerPrefs, apart from save_field. With
			// RESULT_COUNT_MAX at 2, the review prompt opens on the third such result, and
			// reviewFlag keeps it from opening again.
			PlayerPrefs.SetInt("ResultCount" , PlayerPrefs.GetInt("ResultCount" , 0) + 1);
			if(PlayerPrefs.GetInt("ResultCount" , 0) > CustomSaveData.RESULT_COUNT_MAX){
				Native.goReview();
				CustomSaveData.save_field.reviewFlag = true;
			}
		}
		
		
		
		bool bHighScore = false;
		// The comparison is strict, so matching the best score does not count as a new high score.
		if(CustomSaveData.save_field.highScore < score){
			CustomSaveData.save_field.highScore = score;
			bHighScore = true;
		}
		if(CustomSaveData.save_field.localHighScore < score){
			CustomSaveData.save_field.localHighScore = score;
		}
		
		// Adds every result's score to the total: a total of 980 plus a score of 30 gives 1010,
		// which meets the 1000 threshold below.
		CustomSaveData.save_field.totalHighScore += score;
		GameController.GameCount++;
		
		Native.TrackPageView("/S/" + score);
		// GameOverFlag chooses the game-over panel over the clear panel. Either panel must carry
		// UIResultClear for the Best label line.
		if(GameController.GameOverFlag == false)
		{
			GameController.Instance.ResultPanel = App.UI.CreateResult(score.ToString(),Owner.GetClassList(score),bHighScore).gameObject;
		}else{
			GameController.Instance.ResultPanel = App.UI.CreateOver(score.ToString(),Owner.GetClassList(score),bHighScore).gameObject;
		}
		GameController.Instance.ResultPanel.GetComponent<UIResultClear>().Best.text = CustomSaveData.save_field.highScore.ToString();
		
		// Saved only after every score field has been updated.
		CustomSaveData.Save();
		
		// These checks read the stored best and totals rather than this run's score, so they are
		// sent again on later results. Thresholds are independent: a best of 250 triggers the 200,
		// 100 and 50 achievements.
		if(CustomSaveData.save_field.resultCount >= 10){
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_RESULT_COUNT_10", 100f);
		}
		if(CustomSaveData.save_field.highScore >= 500){
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_HIGHSCORE_500", 100f);
		}
		
		if(CustomSaveData.save_field.highScore >= 200){
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_HIGHSCORE_200", 100f);
			if(GameController.EnemyFlag == false)
			{
				GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_NO_ENEMY_200", 100f);
			}
		}
		if(CustomSaveData.save_field.highScore >= 100){
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_HIGHSCORE_100", 100f);
			if(GameController.ThornFlag == false)
			{
				GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_NO_THORN_100", 100f);
			}
		}
		if(CustomSaveData.save_field.highScore >= 50){
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_HIGHSCORE_50", 100f);
		}
		//実績
		if(GameController.BombCount >= 5)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_BOMB_5", 100f);
		}
		if(GameController.BombCount >= 1)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_BOMB_1", 100f);
		}
		if(GameController.TsuruhasiCount >= 5)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_TSURUHASI_5", 100f);
		}
		if(GameController.TsuruhasiCount >= 1)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_TSURUHASI_1", 100f);
		}
		
		if(CustomSaveData.save_field.totalHighScore >= 5000)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_TOTAL_5000", 100f);
		}
		if(CustomSaveData.save_field.totalHighScore >= 3000)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_TOTAL_3000", 100f);
		}
		if(CustomSaveData.save_field.totalHighScore >= 1000)
		{
			GooglePlayGameService.GetInstance().UnlockAchievement ("ACHIEVEMENT_ID_TOTAL_1000", 100f);
		}
		// The handle is kept so that OnExit can stop this sound.
		m_hSound = App.Sound.PlaySE("RESULT",-1.0f,0.0f,false);
		App.Sound.StopBGM("",0.0f,SoundManager.SOUND_KIND.BGM_00);
		
		m_State = STATE.WAIT;		
	}
	
	public override void OnExit(){
		
		if(App.Ranking.IsSendSuccess)
		{
			// After a successful ranking send, the local best starts again from 0.
			CustomSaveData.save_field.localHighScore = 0;
			PlayerPrefs.Save();
		}
		
		App.Sound.StopSE(m_hSound,0.0f);
		m_hSound = 0;
	}
	
	// Update 
	void Update () {
		
		switch(m_State){
			case STATE.WAIT:
			{

				ExecWait();
				break;
			}
		}
	}
	
	
	void ExecWait(){
		// Waits for the jingle to finish before starting the result BGM. Switching to READY stops
		// Update from checking again.
		if(App.Sound.CheckPlay("JNG_GAME") == false ){
			App.Sound.PlayBGM("RESULT_BGM",1.0f,SoundManager.SOUND_KIND.BGM_00);
			m_State = STATE.READY;
		}
	}
}
