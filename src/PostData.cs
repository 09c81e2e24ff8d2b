/// <summary>
/// Plain fields describing a user and service, with AppID preset.
/// </summary>
public class PostData
{
	public string AppID = "jp.brarovik.sikimax";
	public string UserID = null;
	public string UniqueID = null;
	public string Service = null;
}
