/// <summary>
/// Response wrapper whose value holds an array of friend mail entries.
/// </summary>
public class SocialFriendGetMailJsonContainer : SocialResponseJsonContainer
{
	public SocialMailData[] value = null;
}
