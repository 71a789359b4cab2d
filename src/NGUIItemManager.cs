/*
 * Animates child item icons so that they are released one at a time and travel toward the origin,
 * hiding each icon once it gets close. Start records each icon's starting radius and angle in the
 * parallel c_itemIcon array and hides icons beyond itemIconNum. Update then runs FirstMove every
 * frame, which advances that polar state and turns it back into positions. idx and progressTime
 * pace the releases, and each entry's goFlg, pullFlg and pullProgressTime hold the state of one
 * icon.
 */
using UnityEngine;

public class NGUIItemManager : MonoBehaviour {
	public enum ItemAnimType{
		PowerUp,
		Evolution
	}

	public ItemIconClass[] c_itemIcon;
	///<param name="アイテムアニメーションタイプ"></param>
	public ItemAnimType itemAnimType;

	///<param name="アイテムの数" Comment="カスタムで入力してください"></param>
	public int itemIconNum;
	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示１" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示１"></param>
	public Transform[] itemIcon;


	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示３" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示３"></param>
	public float EvoRotSpeed;
	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示４" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示４"></param>
	public float EvoMoveSpeed;
	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示５" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示５"></param>
	public float EvoWaitTime;

	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示６" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示６"></param>
	public float powMoveSpeed;
	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示７" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示７"></param>
	public float powPullMoveSpeed;
	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示８" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示８"></param>
	public float powWaitTime;
	///<param name="設定はアウトゲームに任せたいので、カスタムプロパティ非表示９" Comment="設定はアウトゲームに任せたいので、カスタムプロパティ非表示９"></param>
	public float powPullTime;
	
	private float progressTime;	//アイコンの出現タイム
	/// <summary>
	/// Used as a loop counter in Start, then reset to 0 and used by FirstMove as the index of the
	/// next icon to release.
	/// </summary>
	private int idx;
	
	// Use this for initialization
	void Start () {
		// The array is sized from the child count, so itemIcon must hold at least as many entries
		// as this object has children.
		c_itemIcon = new ItemIconClass[transform.childCount];
		idx = 0;
		while(idx <= transform.childCount - 1){
			c_itemIcon[idx] = new ItemIconClass();
			c_itemIcon[idx].radius = Vector3.Distance(Vector3.zero, itemIcon[idx].position);
			c_itemIcon[idx].theta = Mathf.Atan2(itemIcon[idx].localPosition.y,itemIcon[idx].localPosition.x);

			idx++;
		}
		idx = transform.childCount - 1;
		// Hides trailing icons from the last child down to index itemIconNum; for example, 5
		// children with itemIconNum 3 hide icons 4 and 3.
		while(itemIconNum <= idx){
			itemIcon[idx].gameObject.SetActiveRecursively(false);
			idx--;
		}
		idx = 0;
	}
	
	// Update is called once per frame
	void Update () {

		FirstMove();
	}

	///<summary>
	///まずは円運動を再現します
	///</summary>
	public void FirstMove(){
		//あるタイミングでアイテム出現
		
		switch(itemAnimType){
		case ItemAnimType.Evolution:
			// The next icon is released every EvoWaitTime seconds. progressTime restarts at 0, so
			// the first icon also waits one full interval.
			if(idx <= itemIconNum - 1){
				progressTime += Time.deltaTime;
				if(progressTime >= EvoWaitTime){
					c_itemIcon[idx].goFlg = true;
					idx++;
					progressTime = 0;
				}
			}
			// Only the first itemIconNum entries are visited, so itemIconNum must not exceed the
			// child count.
			for(int cnt=0;cnt<=itemIconNum - 1;cnt++){
				if(c_itemIcon[cnt].goFlg){
					// Radius and angle both shrink, so a released icon spirals inward. For
					// example, radius 2 with EvoMoveSpeed 1 falls below the 0.05 cutoff after
					// about 1.95 seconds, and the icon is then hidden.
					c_itemIcon[cnt].radius -= Time.deltaTime * EvoMoveSpeed;
					c_itemIcon[cnt].theta -= Time.deltaTime * EvoRotSpeed;
					if(c_itemIcon[cnt].radius >= .05f){
						itemIcon[cnt].position = new Vector3(c_itemIcon[cnt].radius * Mathf.Cos(c_itemIcon[cnt].theta), c_itemIcon[cnt].radius * Mathf.Sin(c_itemIcon[cnt].theta), -1);
					} else
					if(c_itemIcon[cnt].radius <= .05f){
						itemIcon[cnt].gameObject.SetActiveRecursively(false);
					}
				}
			}
			break;
		case ItemAnimType.PowerUp:
			if(idx <= itemIconNum - 1){
				progressTime += Time.deltaTime;
				if(progressTime >= powWaitTime){
					c_itemIcon[idx].goFlg = true;
					idx++;
					progressTime = 0;
				}
			}
			for(int cnt=0;cnt<=itemIconNum - 1;cnt++){
				if(c_itemIcon[cnt].goFlg){
					// Each released icon keeps its own timer. Once the timer passes powPullTime,
					// the icon switches from moving outward to moving inward.
					c_itemIcon[cnt].pullProgressTime += Time.deltaTime;
					if(c_itemIcon[cnt].pullProgressTime >= powPullTime){
						c_itemIcon[cnt].pullFlg = true;
					}
				}
			}
			for(int cnt=0;cnt<=itemIconNum - 1;cnt++){
				if(c_itemIcon[cnt].goFlg){
					if(c_itemIcon[cnt].pullFlg){
						// The angle stays fixed here, so the icon moves along its radial line. For
						// example, radius 1 with powPullMoveSpeed 0.5, powPullTime 1 and
						// powMoveSpeed 2 grows to about 1.5 in the first second, then drops below
						// 0.05 roughly 0.73 seconds later.
						c_itemIcon[cnt].radius -= Time.deltaTime * powMoveSpeed;
					} else{
						c_itemIcon[cnt].radius += Time.deltaTime * powPullMoveSpeed;
					}
					if(c_itemIcon[cnt].radius >= .05f){
						itemIcon[cnt].position = new Vector3(c_itemIcon[cnt].radius * Mathf.Cos(c_itemIcon[cnt].theta), c_itemIcon[cnt].radius * Mathf.Sin(c_itemIcon[cnt].theta),0);
					} else
					if(c_itemIcon[cnt].radius <= .05f){
						itemIcon[cnt].gameObject.SetActiveRecursively(false);
					}
				}
			}
			break;
		}
	}
	public void SecondMove(){
	}
	private void OnDestory(){
		c_itemIcon = null;
		itemIcon = null;
	}
}
