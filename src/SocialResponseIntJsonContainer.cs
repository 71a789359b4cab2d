/// <summary>
/// Response wrapper whose value is a single int, zero by default.
/// </summary>
public class SocialResponseIntJsonContainer : SocialResponseJsonContainer
{
	public int value = 0;	
}
