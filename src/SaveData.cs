using UnityEngine;
using LitJson;

/// <summary>
/// Keeps one object as JSON text in PlayerPrefs, under a key of this save version.
/// </summary>
public static class SaveData
{
	/// <summary>
	/// PlayerPrefs key
	/// </summary>
	private static string Key {
		get { return Property.SaveVersion() + "SaveData"; }
	}

	public static void Save<T>(T data)
	{
		PlayerPrefs.SetString(Key, JsonMapper.ToJson(data));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The saved object, or default (null) where nothing is saved.
	/// </summary>
	public static T Load<T>()
	{
		if (!PlayerPrefs.HasKey(Key)) {
			return default(T);
		}
		return JsonMapper.ToObject<T>(PlayerPrefs.GetString(Key));
	}
}
