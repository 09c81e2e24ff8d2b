/*
 * English texts for each Message key, with one dictionary for the game texts and one for the
 * common ones. The store address is built from Property.BundleIdentifier when the class is first
 * used. LANGUAGE also names Japanese, though the dictionaries held here are English.
 */
using System.Collections.Generic;

/// <summary>
/// The texts of Message, by language.
/// </summary>
public static class MessageData
{
	/// <summary>
	/// 言語
	/// </summary>
	public enum LANGUAGE {
		JAPANESE,
		ENGLISH
	}

	/// <summary>
	/// English texts of Message.Game_msg
	/// </summary>
	public static Dictionary<Message.Game_msg, string> GameEnglish = new Dictionary<Message.Game_msg, string> {
		{ Message.Game_msg.GAME_TITLE, "Falling Dwarfs" },
		{ Message.Game_msg.ANDROID_URL, "https://play.google.com/store/apps/details?id=" + Property.BundleIdentifier },
		{ Message.Game_msg.COMMON_SNS_MSG, "How deep can you fall? Falling Dwarfs " },
		{ Message.Game_msg.RESULT_SNS_00_MSG, "I fell " },
		{ Message.Game_msg.RESULT_SNS_01_MSG, " floors in Falling Dwarfs! " },
		{ Message.Game_msg.SNS_HASH_TAG, "#FallingDwarfs" },
		{ Message.Game_msg.UNIT, "F" },
		{ Message.Game_msg.CLASS_0, "Beginner" },
		{ Message.Game_msg.CLASS_1, "Digger" },
		{ Message.Game_msg.CLASS_2, "Miner" },
		{ Message.Game_msg.CLASS_3, "Explorer" },
		{ Message.Game_msg.CLASS_4, "Legend" }
	};

	/// <summary>
	/// English texts of Message.Common_msg
	/// </summary>
	public static Dictionary<Message.Common_msg, string> CommonEnglish = new Dictionary<Message.Common_msg, string> {
		{ Message.Common_msg.LINE_FEED, "\n" }
	};
}
