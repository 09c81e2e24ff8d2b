/// <summary>
/// The names of the texts.
/// </summary>
public static class Message
{
	/// <summary>
	/// ゲームの文
	/// </summary>
	public enum Game_msg {
		GAME_TITLE,
		ANDROID_URL,
		COMMON_SNS_MSG,
		RESULT_SNS_00_MSG,
		RESULT_SNS_01_MSG,
		SNS_HASH_TAG,
		UNIT,
		// GameController.GetClassList reads "CLASS_n" as CLASS_0 + n
		CLASS_0 = 9,
		CLASS_1,
		CLASS_2,
		CLASS_3,
		CLASS_4
	}

	/// <summary>
	/// 共通の文
	/// </summary>
	public enum Common_msg {
		LINE_FEED
	}
}
