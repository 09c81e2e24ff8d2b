/*
 * In-game UI layer. It shows a blinking tap prompt for three seconds, sends the pause button and
 * the back key to GameController.ApplyPause only during INIT, and sends a result request straight
 * to the RESULT state. Initialize publishes the static Instance. The open, close and animation
 * overrides only call the base class.
 */
using UnityEngine;
using System.Collections;

public class GameUI : EX2D_GUIController
{
	public static GameUI Instance;
	
	public tk2dTextMesh GoldValue;
	public GameObject	Tap;
	public GameObject   PauseButton;
	
	public void ShowTap(){
		StartCoroutine(ShowTapCoroutine());	
	}
	
	/// <summary>
	/// The tween ping-pongs the prompt's color between opaque and fully transparent in 0.5 s legs.
	/// After 3 s, iTween.Stop ends every tween on this object and the prompt is hidden.
	/// </summary>
	public IEnumerator ShowTapCoroutine(){
		OnColorUpdate(Color.white);
		
		Tap.SetActive(true);
		
		iTween.ValueTo(gameObject, iTween.Hash(
		"from",		Color.white,
		"to",		new Color(1.0f,1.0f,1.0f,0.0f),
		"onupdate",	"OnColorUpdate",
		"time",		0.5f,
		"easetype",	iTween.EaseType.linear,
		"looptype", iTween.LoopType.pingPong
		));
	
		yield return new WaitForSeconds(3.0f);
		
		iTween.Stop(gameObject);
		
		Tap.SetActive(false);
	}
	
	void OnColorUpdate(Color c){
		// Tints each direct child of Tap, so every child needs a tk2dSprite or the color
		// assignment throws.
		foreach(Transform obj in Tap.transform){
			tk2dSprite s = obj.GetComponent<tk2dSprite>();
			s.color = c;	
		}		
	}
	
	public override void Initialize(){
		Instance = this;
	}

	public override void Open (string animationName)
	{
		base.Open (animationName);
	}

	public override void Close (string animationName)
	{
		base.Close (animationName);
	}

	protected override void PlayOpenAnimation (string animationName)
	{
		base.PlayOpenAnimation (animationName);
	}

	protected override void PlayCloseAnimation (string animationName)
	{
		base.PlayCloseAnimation (animationName);
	}

	public override void OnOpened ()
	{
		base.OnOpened ();
	}

	public override void OnClosed ()
	{
		base.OnClosed ();
	}
	
	public void PressPause()
	{
		//ゲーム中のみポーズ遷移可能
		if(GameController.Instance.GetCurrentStateNo() == GameController.STATE.INIT)
		{
			GameController.Instance.ApplyPause();
		}
	}
	
	public void PressResult()
	{
		GameController.Instance.ChangeState(GameController.STATE.RESULT);
	}

	/// <summary>
	/// The back key pauses the game, under the same INIT-only check.
	/// </summary>
	public override void OnEscape ()
	{
		PressPause();
	}
}
