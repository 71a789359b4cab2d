/// <summary>
/// Response wrapper whose value holds an array of friend records.
/// </summary>
public class SocialFriendDataJsonContainer : SocialResponseJsonContainer
{
	public SocialFriendData[] value = null;
}
