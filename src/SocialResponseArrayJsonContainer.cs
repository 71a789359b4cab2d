/// <summary>
/// Response wrapper whose value is an int array, null by default.
/// </summary>
public class SocialResponseArrayJsonContainer : SocialResponseJsonContainer
{
	public int[] value = null;
}
