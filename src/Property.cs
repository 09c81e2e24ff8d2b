/*
 * Static app settings. The static constructor calls init, which, when release is true, switches
 * the save version, language, debug logging and API URL to their release values.
 */
using UnityEngine;

public static class Property
{
	public static string BundleIdentifier = "jp.example.dwarfs";
	
	public static string DEVELOPMENT_API_URL = "http://stg.kuma-api.example/";
	public static string PRODUCTION_API_URL  = "http://kuma-api.example/";
	
	//API提供側との決め事
	public static string SAVE_VERSION = "10011";
	
	public static bool release = true;
	
	public static SystemLanguage language = SystemLanguage.Japanese;
	
	public static bool debugLog = true;
	public static Vector3 screen = new Vector3( 480,800,0 );
	
	/// <summary>
	/// Starts as the development URL and is replaced by init when release is true.
	/// </summary>
	public static string ApiUrl = DEVELOPMENT_API_URL;
	
	static Property()
	{
		init();
	}
	
	public static string SaveVersion()
	{
		// Callers get the version with a trailing underscore, so "10011" becomes "10011_".
		return SAVE_VERSION + "_";
	}
	
	
	public static void init(){
		if( release == true ) {
			SAVE_VERSION = "9999";
			language = Application.systemLanguage;
			debugLog = false;
			ApiUrl = PRODUCTION_API_URL;
		}
	}
}
