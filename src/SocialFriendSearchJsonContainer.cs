/// <summary>
/// Response wrapper whose value holds one friend record, not an array.
/// </summary>
public class SocialFriendSearchJsonContainer : SocialResponseJsonContainer
{
	public SocialFriendData value;
}
