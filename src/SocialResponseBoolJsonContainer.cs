/// <summary>
/// Response wrapper whose value is a single bool, false by default.
/// </summary>
public class SocialResponseBoolJsonContainer : SocialResponseJsonContainer
{
	public bool value;	
}
