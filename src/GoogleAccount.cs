/// <summary>
/// A Google account of the device, as the Java side gives it in JSON.
/// </summary>
public class GoogleAccount
{
	public string name;
	public string type;
}
