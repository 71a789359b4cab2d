/*
 * Spawns drop objects (chest, crystal or money) with a rarity texture and plays their pickup.
 * CreateItem loads the model and texture and puts one textured material on every renderer. Collect
 * then queues three arrange events: a pause near the character, an arc to the collect point with
 * the get effect and message, and finally destruction. Crystals also spin and bob in Update, and
 * the bob shrinks once collection reaches the character.
 */
using UnityEngine;
using System.Linq;

public class BattleQuestTreasureBox : BattleQuestArrangeBase
{
	public e_DropType	_Drop = e_DropType.None;
	private const string	c_DropItemPath = "DropItems/";
	private const string	c_TreasruePath = "chest_{0:D2}_BM_00";
	private const string	c_CrystalPath = "crystal_{0}_BM_00";
	private const string	c_MoneyPath = "money_{0:D2}_BM_00";
	public bool	_MoveY = true;
	public float	_CrystalRot;
	private bool	_Collect;
	private bool	_RangeNearStart;
	private float	_Range = 1.0f;

	public bool		_SkipBaseUpdate;
	private int		_Rarity;

	/// <summary>_初期化.
	public override void Initialize()
	{
		base.Initialize();

		_MultiScale	= SingleObject<BattleQuestParameter>.instance.TreasureMultiScale;
		if(BattleQuestManager._RestartQuestData != null)
		{	/// _リスタートならすぐに表示位置にいさせる.
			_LocalPosition	= _StandPoint;
		}
	}

	protected override void Update()
	{
		if(!_SkipBaseUpdate)
		{
			base.Update();
		}
		if(_Drop == e_DropType.Monster)
		{
			Vector3	RelativePosition	= _Trans.localPosition;
			if(_MoveY)
			{	/// _フィールドを移動してきている場合はY方向移動.
				// Bobs between 0.15 and 1.15 above the base position, times _Range, as the sine
				// swings from -1 to 1.
				RelativePosition.y	+= (Mathf.Sin(_CrystalRot * Mathf.Deg2Rad) * 0.5f + 0.65f) * _Range;
			}
			if(_Collect && _RangeNearStart)
			{	/// _回収時&&回収スタート.
				// _Range eases toward 0 by a tenth of what is left each frame, e.g. 1, 0.9, 0.81,
				// so the bob flattens.
				_Range	= Mathf.Lerp(_Range, 0, 0.1f);
			}
			_Trans.localPosition	= RelativePosition;
			_Trans.localRotation	= Quaternion.AngleAxis(_CrystalRot, Vector3.up);
			// Spins 5 degrees per frame, so the spin speed depends on frame rate.
			_CrystalRot	+= 5;
		}
		ShadowUpdate();
	}

	/// <summary> _アイテムの回収を開始.
	public void	Collect(Vector3 CollectPoint)
	{
		Collect(CollectPoint, false);
	}

	/// <summary> _アイテムの回収を開始.
	public void	Collect(Vector3 CollectPoint, bool StartFantastic)
	{
		// Later calls are ignored once _Collect is set at the end of this method.
		if(_Collect)
		{	/// _取得済みの対象はスキップ.
			return;
		}
		
		if(_Manager.GetNowQuestPart() == QuestManager.QUEST_TYPE.TYPE_BATTLE)
		{	/// _バトルクエストだけ少し停止する.
			_MotionWait	= SingleObject<BattleQuestParameter>.instance.DeadWaitTime;
		}

		// The same local is edited and added three times; fields not overwritten, such as
		// _moveAngleLock and _archVelocity, keep the values set for an earlier step.
		ArrangeEvent	flashData	= new ArrangeEvent();
		{	/// _キャラの前でちょっと止まるフェーズ.
			string	targetPrefabName	= "VFX_BTL019_1_1";
			string[] attachNames		= BM_Common.GetEffectAttachNamesArray(targetPrefabName);
			SingleObject<BattleEffectManager>.instance.AddEffect(targetPrefabName, BM_Common.GetEffectTransTargets(attachNames, this),false);

			flashData._startFunc	= () =>
			{	/// _キャラがいない、または生存していれば開始する.
				if(_Manager._PlayerData == null){ return true; }
				return	_Manager._PlayerData._isAlive;
			};
			flashData._endPoint		= _LocalPosition;
			flashData._endAngle		= _Rotate;
			flashData._moveAngleLock= true;
			flashData._endCall		= () =>
			{
				// With StartFantastic, the character's Fantastic(false) runs here; otherwise
				// Fantastic(true) runs when the object is destroyed in the last step.
				if(StartFantastic)
				{
					if(_Manager._PlayerData == null){ return; }
					_Manager._PlayerData.Fantastic(false);
				}
				_MotionWait				= SingleObject<BattleQuestParameter>.instance.ItemDropStartTime;	/// _すぐにスタート.
				_RangeNearStart	= true;
			};
			AddEvent(flashData);
		}

		{	/// _キャラの位置から回収位置まで移動し終えたら削除.
			flashData._startFunc		= () =>
			{
				return _MotionWait <= 0;	/// _みんなの後に動く.
			};
			flashData._endPoint			= CollectPoint;
			flashData._archVelocity		= Vector3.up * 1.5f;
			flashData._velocity			= 0.125f / 1.0f;
			flashData._endWait			= 1.0f;
			flashData._endScale			= 0.2f;
			flashData._endCall			= () =>
			{
				// Shows the get effect at the object's position and the message for its drop type;
				// money passes its count through _Rarity.
				SingleObject<BattleUIEffectManager>.instance.StartGetInfo(transform.localPosition);
				switch(_Drop)
				{
				case e_DropType.Monster:					{
						SingleObject<BattleUIEffectManager>.instance.StartGetMessage(GetInfoCtrl.GetItem.Crystal, _Rarity);
						break;
					}
				case e_DropType.Item:					{
						SingleObject<BattleUIEffectManager>.instance.StartGetMessage(GetInfoCtrl.GetItem.Treasure, _Rarity);
						break;
					}
				case e_DropType.Money:					{
						SingleObject<BattleUIEffectManager>.instance.StartGetMessage(GetInfoCtrl.GetItem.Rupee, _Rarity);
						break;
					}
				}
				_Blind	= true;
			};
			AddEvent(flashData);
		}

		{	/// _待ち時間
			// Only _endWait and _endCall change, so this step uses the same start condition and
			// end point as the previous one.
			flashData._endWait			= 0;
			flashData._endCall			= () =>
			{
				Destroy(gameObject);
				if(!StartFantastic)
				{
					if(_Manager._PlayerData == null){ return; }
					_Manager._PlayerData.Fantastic(true);
				}
			 };
			AddEvent(flashData);
		}
		_Collect	= true;
	}
	
	//*****************************************************************
	/// <summary> _static部分.
	//*****************************************************************
	public static BattleQuestTreasureBox	CreateItem(e_DropType itemType, int Rarity, int Count = 0)
	{
		BattleQuestTreasureBox	classItem		= null;
		switch(itemType)
		{
		case e_DropType.Item:
			// GetObject returns null if the model or texture is missing, and other drop types also
			// give null.
			classItem	= GetObject("chest", c_TreasruePath, Rarity);
			break;
		case e_DropType.Monster:
			classItem	= GetObject("crystal", c_CrystalPath, Rarity);
			break;
		case e_DropType.Money:
			classItem	= GetObject("money", c_MoneyPath, Rarity);
			break;
		default:
			return	null;
		}

		if(classItem == null)
		{
			return	null;
		}
		
		classItem._Drop	= itemType;
		classItem._Rarity	= Rarity;
		if(itemType == e_DropType.Money)
		{
			// Money reuses _Rarity for the amount shown in the get message.
			classItem._Rarity	= Count;
		}
		
		return	classItem;
	}

	static BattleQuestTreasureBox	GetObject(string ModelName, string TexName, int Rarity)
	{	/// _宝箱を取得.
		GameObject	itemModel	= Resources.Load(c_DropItemPath + "model/" + ModelName) as GameObject;
		// The texture name comes from the format; e.g. rarity 3 gives chest_03_BM_00 but
		// crystal_3_BM_00, since only chest and money pad to two digits.
		Texture		texItem		= Resources.Load(c_DropItemPath + "sourceimages/" + string.Format(TexName, Rarity)) as Texture;
		if(itemModel == null || texItem == null)
		{
			return	null;
		}

		/// _アイテム実態をバラす.
		GameObject	itemCreate	= Object.Instantiate(itemModel) as GameObject;
		Renderer[]	listRender	= itemCreate.GetComponentsInChildren<MeshRenderer>();
		listRender = listRender.Union(itemCreate.GetComponentsInChildren<SkinnedMeshRenderer>()).ToArray();
		foreach(Renderer renderInfo in listRender)
		{
			Material	viewMaterial	= renderInfo.material;
			Material[]	sourceMaterial	= renderInfo.materials;
			viewMaterial.mainTexture	= texItem;
			for(int nSource = 0; nSource < sourceMaterial.Length; nSource++)
			{
				// Every slot of the renderer gets the same textured instance, so multi-material
				// models show one texture.
				sourceMaterial[nSource]	= viewMaterial;
			}
			renderInfo.materials	= sourceMaterial;
		}

		return	itemCreate.AddComponent<BattleQuestTreasureBox>();
	}
}
