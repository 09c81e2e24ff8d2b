using UnityEngine;

/// <summary>
/// The bridge to the Android plug-in.
/// </summary>
public static class Native
{
	/// <summary>
	/// The plug-in's Java class
	/// </summary>
	private static AndroidJavaClass m_Native = new AndroidJavaClass("jp.brarovik.plugin.NativePlugin");

	/// <summary>
	/// Sends a page view to the tracker.
	/// </summary>
	public static void TrackPageView(string path)
	{
		m_Native.CallStatic("trackPageView", path);
	}

	/// <summary>
	/// Opens the store's review page.
	/// </summary>
	public static void goReview()
	{
		m_Native.CallStatic("goReview");
	}

	/// <summary>
	/// Shows or hides the ads.
	/// </summary>
	public static void enableAds(bool enable)
	{
		m_Native.CallStatic("enableAds", enable);
	}

	/// <summary>
	/// Ends every child process normally.
	/// </summary>
	public static void ProcessKillCommit()
	{
		m_Native.CallStatic("processKillCommit");
	}
}
