/*
 * Shows a reward list with up to m_BoxItemList.Count slots. AddMonster and AddItem each fill the
 * next free slot, start it at its off-screen x, load its icon, and spawn a treasure box under
 * m_ListParent in a four-column grid. The box and its rarity are recorded at the same index as the
 * slot. Callers use that index with SetInPos, DisableObject, GetTreasureBox and GetRarity.
 * Initialize resets the count and hides the slots before a new run, Update keeps every active box
 * on layer 11 across its whole hierarchy, and DestroyObject removes the boxes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class IconList : MonoBehaviour
{
	public List<NGUIBoxItemBase> m_BoxItemList;
	public Transform m_ListParent;

	/// <summary>
	/// Number of slots filled so far; it is also the slot the next Add uses and the grid cell of
	/// its box.
	/// </summary>
	private int m_DispCnt;
	private List<BattleQuestTreasureBox> m_TreasureBoxList = new List<BattleQuestTreasureBox>();
	private List<int> m_RarityList = new List<int>();

	private UserData userData;
	private CacheManager cacheManager;

	//初期化
	public void Initialize()
	{
		m_DispCnt = 0;

		foreach( NGUIBoxItemBase Item in m_BoxItemList )
		{
			Item.gameObject.SetActiveRecursively(false);
		}

		m_TreasureBoxList.Clear();
		m_RarityList.Clear();

		userData = SingleObject<UserData>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
	}

	//----------------------------------------
	// 毎フレーム毎の処理

	private void Update()
	{
		// Only the root's layer is compared; when it differs, ChangeObjectLayer rewrites the root
		// and all of its children.
		int layer = 11;
		foreach(BattleQuestTreasureBox item in m_TreasureBoxList)
		{
			if(item.gameObject.active)
			{
				if( item.gameObject.layer != layer )
				{
					ChangeObjectLayer(item.gameObject, layer);
				}
			}
		}
	}



	//----------------------------------------
	// リストにモンスターを追加
	public void AddMonster(int nMonsterID)
	{
		// Once every slot is used, further calls do nothing, so no box or rarity is recorded for
		// them.
		if(m_DispCnt >= m_BoxItemList.Count)
			return;

		NGUIBoxItemBase item = m_BoxItemList[m_DispCnt];

		item.m_UserMonsterId = nMonsterID;
		item.gameObject.SetActiveRecursively(true);
		SetOutPos(m_DispCnt);

		ManagerStatusProxy proxy = new ManagerStatusProxy(); 
		proxy.m_SetMasterData(nMonsterID);

		Transform icon = item.transform.FindChild("IconParent");
		Vector3 pos = new Vector3(0, 0, 0);
		cacheManager.m_GetCacheMonsterIcon(proxy, icon.gameObject, pos, 1.0f, 1.0f);
		item.m_SetParam(e_IconType.Monster, e_MonsterSortType.Every);


		// 宝箱生成
		int rareItem = BM_Common.GetMonsterRarityCrystalFileID(proxy.data.rarity);
		BattleQuestTreasureBox treasure = BattleQuestTreasureBox.CreateItem(
																e_DropType.Monster,
																rareItem ,
																0);

		treasure._MultiScale = 1.0f;
		treasure._MoveY = false;
		treasure.transform.parent = m_ListParent;
		Vector3 slotPos = new Vector3(0, 0, 30);
		// Four boxes per row: for count 5, x = 1 * 1.85 - 2.8 = -0.95, and with integer division 5
		// / 4 = 1, y = 0.8 - 1.7 = -0.9.
		slotPos.x = m_DispCnt % 4 * 1.85f - 2.8f;
		slotPos.y = 0.8f - (m_DispCnt / 4) * 1.7f;
		treasure.transform.localPosition = slotPos;
		int layer = 11;
		ChangeObjectLayer(treasure.gameObject, layer);
		m_TreasureBoxList.Add(treasure);

		m_RarityList.Add(proxy.data.rarity);

		m_DispCnt++;
	}



	//----------------------------------------
	// リストにアイテムを追加
	public void AddItem(int nItemID)
	{
		if(m_DispCnt >= m_BoxItemList.Count)
			return;

		NGUIBoxItemBase item = m_BoxItemList[m_DispCnt];

		item.gameObject.SetActiveRecursively(true);
		SetOutPos(m_DispCnt);

		ManagerItemStatusProxy proxy = new ManagerItemStatusProxy( nItemID );
		ManagerItemStatus M_manager = item.M_managerItemStatus;
		M_manager.status = proxy;

		Transform icon = item.transform.FindChild("IconParent");
		SingleObject<CacheManager>.instance.m_GetCacheItemIcon(M_manager.status.resource_id, icon.gameObject, new Vector3(0, 10, -100), 1.0f, true);
		Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
		icon.localScale = scale;
		Vector3 local = new Vector3(1, -10, 1);
		icon.localPosition = local;
		item.M_UpdateBoxItem(false, e_DisableType.Select, e_IconType.Item , e_MonsterSortType.Every, false);


		// 宝箱生成
		int rareItem = proxy.item_rarity;
		BattleQuestTreasureBox treasure = BattleQuestTreasureBox.CreateItem(
				e_DropType.Item,
				rareItem ,
				0);

		treasure._MultiScale = 0.8f;
		treasure.transform.parent = m_ListParent;
		Vector3 ntrans = new Vector3(0, 0, 30);
		ntrans.x = m_DispCnt % 4 * 1.85f - 2.8f;
		// Same grid as AddMonster, but rows start at y 0.9 instead of 0.8.
		ntrans.y = 0.9f - (m_DispCnt / 4) * 1.7f;
		treasure.transform.localPosition = ntrans;


		Vector3 angle = new Vector3(10f, 220f, 10f);
		treasure.transform.localRotation = Quaternion.Euler(angle);


		treasure.gameObject.layer = 10;
		int layer = 11;
		ChangeObjectLayer(treasure.gameObject, layer);
		m_TreasureBoxList.Add(treasure);

		m_RarityList.Add(proxy.item_rarity);

		m_DispCnt++;
	}

	//----------------------------------------
	// オブジェクトを破壊する
	public void DestroyObject()
	{
		foreach( BattleQuestTreasureBox treasure in m_TreasureBoxList )
		{
			Destroy(treasure.gameObject);
		}

		// m_RarityList and m_DispCnt are left as they are; Initialize clears them.
		m_TreasureBoxList.Clear();
	}

	//----------------------------------------
	// オブジェクトを非アクティブ化する
	public void DisableObject(int nIndex)
	{
		// Indices at or past the end are ignored; the box stays in the list, so indices keep
		// matching the slots.
		if(nIndex >= m_TreasureBoxList.Count)
			return;

		m_TreasureBoxList[nIndex].gameObject.SetActiveRecursively(false);
	}

	//----------------------------------------
	// 宝箱取得
	public BattleQuestTreasureBox GetTreasureBox(int nIndex)
	{
		if(nIndex >= m_TreasureBoxList.Count)
			return null;

		return m_TreasureBoxList[nIndex];
	}

	//-----------------------------------------
	// レアリティ取得
	public int GetRarity(int nIndex)
	{
		// Past the end this returns 0 rather than throwing.
		if(nIndex >= m_RarityList.Count)
			return 0;

		return m_RarityList[nIndex];
	}

	//----------------------------------------
	// 画面外の位置にセットする
	public void SetOutPos(int nIndex)
	{
		if(nIndex >= m_BoxItemList.Count)
			return;

		NGUIBoxItemBase Item = m_BoxItemList[nIndex];
		// Same column as SetInPos shifted right by 700: index 5 gives 1 * 128 - 192 + 700 = 636,
		// where SetInPos gives -64.
		float npos = (nIndex % 4 * 128) - 192 + 700;
		Vector3 trans = Item.transform.localPosition;
		trans.x = npos;
		Item.transform.localPosition = trans;
	}

	//----------------------------------------
	// 画面内の位置にセットする
	public void SetInPos(int nIndex)
	{
		if(nIndex >= m_BoxItemList.Count)
			return;

		NGUIBoxItemBase Item = m_BoxItemList[nIndex];
		// Columns sit 128 apart starting at -192, giving -192, -64, 64 and 192; only x changes.
		float npos = (nIndex % 4 * 128) - 192;
		Vector3 trans = Item.transform.localPosition;
		trans.x = npos;
		Item.transform.localPosition = trans;
	}

	//---------------
	// レイヤー
	private void ChangeObjectLayer(GameObject obj, int nLayerNum)
	{
		//全てのオブジェクトのレイヤーを変更
		obj.layer = nLayerNum;
		// This overload of GetComponentsInChildren returns obj's own Transform as well, but skips
		// inactive children.
		Transform[] trans = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in trans)
		{
			child.gameObject.layer = nLayerNum;
		}
	}
}
