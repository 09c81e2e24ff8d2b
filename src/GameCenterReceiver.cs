/*
 * Keeps one pending callback each for sign-in, initialization and achievement unlock. The matching
 * private handler turns its string argument into a bool or an AchievementStatus, invokes the
 * callback if one is set, then clears it. Registering again before a result arrives replaces the
 * earlier callback.
 */
using System;
using UnityEngine;
using LitJson;

public class GameCenterReceiver : Singleton<GameCenterReceiver>
{
	public const float TimeOut = 5f;
	private Action<bool> mAuthenticateCallback;
	private Action<bool> boolDelegate;
	private Action<AchievementStatus> mUnLockAchievementCalback;
	public void RegisterAuthenticateCallback(Action<bool> callback)
	{
		this.mAuthenticateCallback = callback;
	}

	public void RegestBoolDelegate(Action<bool> callback)
	{
		this.boolDelegate = callback;
	}

	public void RegistUnLockAchievementCalback(Action<AchievementStatus> callback)
	{
		this.mUnLockAchievementCalback = callback;
	}

	private void onAuthenticateFinishedWithResult(string result)
	{
		int num = 0;
		// A result that is not an integer leaves num at 0, so "1" gives true while "0" or "abc"
		// give false.
		int.TryParse(result, out num);
		Debug.Log("[GameCenterReceiver] onAuthenticateFinishedWithResult: " + result);
		if (this.mAuthenticateCallback != null)
		{
			this.mAuthenticateCallback(num != 0);
		}
		// Cleared after use, so a later result with no new registration is only logged.
		this.mAuthenticateCallback = null;
	}

	private void OnInitializeComplete()
	{
		if (this.boolDelegate != null)
		{
			this.boolDelegate(true);
		}
		this.boolDelegate = null;
	}

	private void OnInitializeError(string param)
	{
		// The error text in param is not passed on; the callback only receives false.
		if (this.boolDelegate != null)
		{
			this.boolDelegate(false);
		}
		this.boolDelegate = null;
	}

	private void OnAchievementUpdated(string param)
	{
		if (this.mUnLockAchievementCalback != null)
		{
			// param is parsed as JSON into AchievementStatus, and only when a callback is waiting.
			this.mUnLockAchievementCalback(JsonMapper.ToObject<AchievementStatus>(param));
		}
		this.mUnLockAchievementCalback = null;
	}

	public void ReviewAchievementUnlock()
	{
		// Unlocks one fixed achievement through the Play Games service with the value 100.
		GooglePlayGameService.GetInstance().UnlockAchievement("CgkIjY_P05wIEAIQBA", 100f);
	}
}
