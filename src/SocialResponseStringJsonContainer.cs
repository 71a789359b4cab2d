/// <summary>
/// Response wrapper whose value is a single string, null by default.
/// </summary>
public class SocialResponseStringJsonContainer : SocialResponseJsonContainer
{	
	public string value = null;	
}
