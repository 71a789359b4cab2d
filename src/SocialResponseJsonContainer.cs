/// <summary>
/// Shared base of the response wrappers: integer status and code, both zero initially.
/// </summary>
public class SocialResponseJsonContainer
{
	public int status = 0;		// HTTPステータスコード200は正常受信。400番台はリクエスト先がおかしい
	public int code = 0;		// クエリエラーが発生した場合はここにAPIのエラーコードの値が入る
}
