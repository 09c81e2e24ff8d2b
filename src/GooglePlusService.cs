/*
 * Wraps static calls into a native Android Java class for achievements, sign-in, sign-out and
 * account lookup. Init creates that class handle, which every other method uses. Calls needing an
 * answer either return the native value directly or register a callback on GameCenterReceiver,
 * whose handler later delivers the result.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GooglePlusService : Singleton<GooglePlusService>
{
    protected override void Init()
    {
        native = new AndroidJavaClass("jp.brarovik.services.social.GooglePlusNative");
        Debug.Log("[GooglePlusNataive] Initialized");
    }

	private static AndroidJavaClass native;

	public void ShowAchievements ()
	{
		native.CallStatic( "showAchievements" );
	}

	public void UnlockAchievement (string achieve_id)
	{
		native.CallStatic( "unlockAchievement", achieve_id );
	}

	// （TWG）グーグルプラスにあるAPIでアチーブを解除をかける
	public void UnlockAchievement (string achieve_id, System.Action<AchievementStatus> callback)
	{
		native.CallStatic( "unlockAchievementImmediate", achieve_id );
		// The result reaches this callback through GameCenterReceiver.OnAchievementUpdated.
		GameCenterReceiver.GetInstance().RegistUnLockAchievementCalback(callback);
	}

	public void Login (System.Action<bool> callback)
	{
		native.CallStatic( "login" );
		// The wrapper clears the registration itself as well, so the callback runs at most once
		// per login.
		GameCenterReceiver.GetInstance().RegisterAuthenticateCallback( (success) => {
			if (callback != null) {
				callback(success);
			}
			GameCenterReceiver.GetInstance().RegisterAuthenticateCallback(null);
		} );
	}

	public void Logout()
	{
		native.CallStatic( "logout" );
	}

	// （TWG）グーグルプラスにサインインしているかを確認する
	public bool IsSignedIn ()
	{
		return native.CallStatic<bool>( "isSignedIn" );
	}

	/// <summary>
	/// グーグルアカウントを取得
	/// </summary>
	/// <returns>The google accounts.</returns>
	public List<GoogleAccount> GetGoogleAccounts()
	{
		string jsonString = native.CallStatic<string> ("getGoogleAccounts");
		// The native side returns a JSON array string, mapped here to GoogleAccount objects.
		return JsonMapper.ToObject<List<GoogleAccount>> ( jsonString );
	}
}
