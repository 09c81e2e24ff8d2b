/// <summary>
/// What a Facebook share shows (GameControllerBase.ShareFacebook).
/// </summary>
public static class Facebook
{
	public static string LinkName;
	public static string LinkURL;
	public static string Description;
}
