/*
 * Fills the coin and retire labels with fixed traditional Chinese text in Awake, before any Start
 * runs.
 */
using UnityEngine;

public class BattleStringCtrl : MonoBehaviour {

	public UILabel totalCoin;
	public UILabel boughtCoin;
	public UILabel otherCoin;
	public UILabel repareCoin;
	public UILabel textCoin;
	public UILabel retire1;
	public UILabel retire2;
	public UILabel retire3;
	public UILabel buyCoin;
	public UILabel confirmCoin;

	void Awake() {
		totalCoin.text = "魔獸幣總和";
		boughtCoin.text = "魔獸幣（購入）";
		otherCoin.text = "魔獸幣（其他）";
		repareCoin.text = "恢復魔獸幣";
		textCoin.text = "可查看現在持有的魔獸幣詳情。";
		retire1.text = "離開這個關卡。";
		retire2.text = "[FF0000]將無法取得在任務過程中所獲得的經驗值、金幣及封印水晶。";
		retire3.text = "真的要離開嗎？";
		buyCoin.text = "請選擇要購買的魔獸幣。";
		confirmCoin.text = "查看魔獸幣";
	}
}
