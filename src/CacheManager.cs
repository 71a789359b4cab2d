/*
 * Downloads platform-specific asset bundles through Unity's versioned cache and turns them into
 * icon templates, banners, world maps, battle models and stages. Each download builds its relative
 * path with m_GetPlatformResourceFormat, prefixes g_ResourceRoot, waits for Caching.ready, and
 * lets SocialHelper.m_CheckServerTimeout watch the request. m_GetIconSheet fills shared static
 * sheet slots on SceneManager under m_MonsterIconParent. The icon methods clone those templates
 * once the needed slot is filled, and they name the parent after the icon it holds so a repeated
 * request does nothing. m_InitQuestModel builds player models, enemy models and the stage, in that
 * order. Results reach callers through SendMessage, delegates or SceneManager fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Receives the finished model from the delegate-based m_GetCacheMonster overload, after the
/// BattleQuestMonster or BattleQuestPlayer component has been attached.
/// </summary>
public delegate void CacheGameObjectEventHandler(GameObject _object);

[Serializable]
internal class CacheManager : SingleObject<CacheManager>
{
	/// <summary>
	/// Folder prefixes inside the bundle store. A bundle name is appended to one of them and the
	/// result goes to m_GetPlatformResourceFormat; for example g_UIMonster plus "monster_short1"
	/// gives "ui/monster/monster_short1".
	/// </summary>
	public const string g_Common = "common/";
	public const string g_UIMonster = "ui/monster/";
	public const string g_UIItem = "ui/item/";
	public const string g_UIQuest = "ui/quest/";
	public const string g_UIBanner = "ui/banner/";
	public const string g_UIPlayer = "ui/player/";
	public const string g_UIRaidLoading = "ui/quest/raid/";
	public const string g_ModelEffect = "model/effect/";
	public const string g_ModelCamera = "model/camera/";
	public const string g_ModelStage = "model/stage/";
	public const string g_ModelMonster = "model/monster/";
	public const string g_ModelPlayer = "model/player";
	/// <summary>
	/// Map sprites are named with this prefix plus a map id, so map 5 gives "quest_map5". The next
	/// constant is the name given to the instantiated detail object.
	/// </summary>
	public const string g_AreaStorySpriteName = "quest_map";
	public const string g_AreaStoryResourceName = "quest_map_detail";
	/// <summary>
	/// Not assigned in this class. Every download URL here is this value followed by the relative
	/// path from m_GetPlatformResourceFormat.
	/// </summary>
	public static string g_ResourceRoot;
	/// <summary>
	/// Collects each sprite created by m_GetCachePickUpIcon. Nothing in this class removes entries.
	/// </summary>
	public List<UISprite> m_PickUpMonsters = new List<UISprite>();
	public Dictionary<string, AssetBundle> m_previouslyDownloadedAssetsList;
	private UserData userData;
	private SceneManager sceneManager;
	private SocialHelper socialHelper;
	private SystemPlayerPrefs systemPlayerPrefs;
	private bool loadBannerFlag;
	/// <summary>
	/// Caches the singletons used throughout. Several coroutines also fetch userData again if it is
	/// still null when they run.
	/// </summary>
	private void Awake()
	{
		this.userData = SingleObject<UserData>.instance;
		this.sceneManager = SingleObject<SceneManager>.instance;
		this.socialHelper = SingleObject<SocialHelper>.instance;
		this.systemPlayerPrefs = SingleObject<SystemPlayerPrefs>.instance;
	}
	/// <summary>
	/// Downloads the common bundle and loads every asset in it so their shaders exist, then warms
	/// all shaders. Unload(false) frees the bundle itself but keeps the assets that were already
	/// loaded.
	/// </summary>
	public IEnumerator m_WarmupShader()
	{
		// LoadFromCacheOrDownload needs the cache system to be ready, so each loader polls once
		// per frame until it is.
		while (!Caching.ready)
		{
			yield return null;
		}
		int version = 0;
		// m_GetPlatformResourceFormat sets version through the ref parameter.
		// LoadFromCacheOrDownload reuses a cached copy with that version and downloads again when
		// the number changes.
		string resourceName = this.m_GetPlatformResourceFormat("common/CommonObjects", ref version);
		using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourceName, version))
		{
			// Suspends until the request finishes. A timeout goes to m_NetworkFailure, so this
			// coroutine has no error branch of its own.
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_NetworkFailure), null));
			AssetBundle bundle = www.assetBundle;
			bundle.LoadAll();
			Shader.WarmupAllShaders();
			bundle.Unload(false);
			bundle = null;
		}
		yield break;
	}
	/// <summary>
	/// Fills the cache ahead of time and keeps no results. It reads a bundled text list whose
	/// entries are separated by ';' and whose fields are separated by ','. Fields 0 and 1 are
	/// joined into a path, so the entry "ui/item/,item_icon" becomes "ui/item/item_icon". Each
	/// entry is downloaded in turn, one at a time.
	/// </summary>
	public IEnumerator m_StartCacheData()
	{
		TextAsset cache_data = (TextAsset)UnityEngine.Object.Instantiate(Resources.Load("Data/cache_data"));
		string[] cache_list = cache_data.text.Split(new char[]
		{
			';'
		});
		while (!Caching.ready)
		{
			yield return null;
		}
		int no = 0;
		while (no < cache_list.Length)
		{
            float time2 = Time.realtimeSinceStartup;
			string[] data = cache_list[no].Split(new char[]
			{
				','
			});
			int version = 0;
			// Only the first two fields of an entry are used; any further fields are ignored.
			string resourceName = this.m_GetPlatformResourceFormat(data[0] + data[1], ref version);
			using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourceName, version))
			{
				yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_NetworkFailure), null));
			}
			no++;
		}
		yield break;
	}
	/// <summary>
	/// Returns true while any of the monster, item, player or mPlayer sheets is still null, meaning
	/// the icons still need to be loaded. The raid and costume slots are not checked.
	/// </summary>
	public bool m_CheckIconLoad()
	{
		return SceneManager.g_MonsterSheet == null || null == SceneManager.g_ItemSheet || null == SceneManager.g_PlayerSheet || null == SceneManager.g_mPlayerSheet;
	}
	/// <summary>
	/// Order matters. The VFX and camera bundles come first. Then any previous sheets are torn
	/// down, the banners are loaded, and the sheets are loaded one after another. The monster
	/// sheets come first, numbered 1 to _monsterSheetCount. Next come one raid sheet for each raid
	/// event, then the item and costume sheets, and finally two player and two mPlayer sheets.
	/// Because every step is awaited, each list grows in index order. This is what the Count-based
	/// waits in the icon methods depend on.
	/// </summary>
	public IEnumerator m_GetIconSheet(int _monsterSheetCount)
	{
		yield return base.StartCoroutine(this.m_GetVFXModel());
		yield return base.StartCoroutine(this.m_GetAbilityCameraModel());
		int Count = this.sceneManager.m_MonsterIconParent.GetChildCount();
		// A non-empty parent means the sheets were loaded before. Destroying its children destroys
		// the old templates. The lists are cleared and the single slots nulled so pending icon
		// requests wait for the new ones.
		if (Count > 0)
		{
			int no = 0;
			// Destroy takes effect at the end of the frame, so the child count stays the same
			// while this index loop runs and every child is reached.
			while (no < Count)
			{
				UnityEngine.Object.Destroy(this.sceneManager.m_MonsterIconParent.GetChild(no).gameObject);
				no++;
			}
			SceneManager.g_mPlayerSheet.Clear();
			SceneManager.g_PlayerSheet.Clear();
			SceneManager.g_CostumeSheet = null;
			SceneManager.g_MonsterSheet.Clear();
			SceneManager.g_ItemSheet = null;
		}
		yield return base.StartCoroutine(this.m_SetGachaBanner(this.sceneManager.m_BannerParent));
		yield return base.StartCoroutine(this.m_SetMyPageBanner(this.sceneManager.m_BannerParent));
        {
            int i = 0;
            while (i < _monsterSheetCount)
            {
                // Sheet numbers start at 1: i = 0 loads "ui/monster/monster_short1" into
                // g_MonsterSheet[0]. A monster with sheet_id 1 later reads that index.
                string resourcePath = CacheManager.g_UIMonster + string.Format("monster_short{0}", i + 1);
                yield return base.StartCoroutine(m_SetIconAssets(resourcePath, e_IconType.Monster));
                i++;
            }
        }
		MasterEventData EventData = new MasterEventData();
		// Each raid event id loads "raid_short" plus the id. Every raid sheet is written to the
		// single g_RaidSheet slot, so raid icons use whichever sheet loaded last.
		List<int> Ids = EventData.m_GetEventIdsForRaid();
        {
            int i = 0;
            while (i < Ids.Count)
            {
                string resourcePath = CacheManager.g_UIMonster + string.Format("raid_short{0}", Ids[i]);
                yield return base.StartCoroutine(m_SetIconAssets(resourcePath, e_IconType.RaidBoss));
                i++;
            }
        }
		{
		    string resourcePath = "ui/item/item_icon";
            yield return base.StartCoroutine(m_SetIconAssets(resourcePath, e_IconType.Item));
            resourcePath = "ui/player/costume_icon";
            yield return base.StartCoroutine(m_SetIconAssets(resourcePath, e_IconType.Costume));
        }
        {
            int i = 0;
            // Exactly two player sheets are loaded. Icon code later picks one with sex - 1, so sex
            // 1 uses index 0 and sex 2 uses index 1.
            while (i < 2)
            {
                string resourcePath = CacheManager.g_UIPlayer + string.Format("player_icon{0}", i + 1);
                yield return base.StartCoroutine(m_SetIconAssets(resourcePath, e_IconType.Player));
                i++;
            }
        }
        {
            int i = 0;
            while (i < 2)
            {
                string resourcePath = CacheManager.g_UIPlayer + string.Format("mplayer_icon{0}", i + 1);
                yield return base.StartCoroutine(m_SetIconAssets(resourcePath, e_IconType.mPlayer));
                i++;
            }
        }
		// Set after every step has been awaited. A sheet whose download failed is only logged, so
		// the flag is set even then.
		SingleObject<SceneManager>.instance.m_LoadAssetFlag = true;
		yield break;
	}
	/// <summary>
	/// Downloads one icon atlas and instantiates its main asset as a template under
	/// m_MonsterIconParent, at scale 1 and the local origin. It then stores the template in the
	/// SceneManager slot for _type: list types are appended and single slots are replaced. On error
	/// it only logs the URL and the message, so requests waiting on that slot keep polling.
	/// </summary>
	private IEnumerator m_SetIconAssets(string _resourcePath, e_IconType _type)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		int version = 0;
		string resourceName = this.m_GetPlatformResourceFormat(_resourcePath, ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourceName, version))
		{
            yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_NetworkFailure), null));
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(www.url);
				DebugManager.G_SetDebugError(www.error);
			}
            else
            {
                AssetBundle bundle = www.assetBundle;
                Transform Icon = ((GameObject)UnityEngine.Object.Instantiate(bundle.mainAsset)).transform;
                Icon.parent = this.sceneManager.m_MonsterIconParent.transform;
                NGUIHelper.g_SetSpriteScale(Icon.GetComponent<UISprite>(), 1f);
                Icon.localPosition = new Vector3(0f, 0f, 0f);
                switch (_type)
                {
                    case e_IconType.Monster:
                        SceneManager.g_MonsterSheet.Add(Icon);
                        break;
                    case e_IconType.RaidBoss:
                        SceneManager.g_RaidSheet = Icon;
                        break;
                    case e_IconType.Item:
                        SceneManager.g_ItemSheet = Icon;
                        break;
                    case e_IconType.Player:
                        SceneManager.g_PlayerSheet.Add(Icon);
                        break;
                    case e_IconType.mPlayer:
                        SceneManager.g_mPlayerSheet.Add(Icon);
                        break;
                    case e_IconType.Costume:
                        SceneManager.g_CostumeSheet = Icon;
                        break;
                }
                // The bundle is unloaded without false-to-true teardown, so the instantiated
                // template and its atlas stay usable after the bundle is freed.
                bundle.Unload(false);
                bundle = null;
                www.Dispose();
            }
		}
		yield break;
	}
    /// <summary>
    /// Builds a status proxy from master data for the monster id, then forwards to the proxy
    /// overload with an icon position rate of 1.
    /// </summary>
    public void m_GetCacheRaidBossIcon(int _monster_id, int _raid_id, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f, e_RaidIconType _RaidIconType = e_RaidIconType.List)
    {
        ManagerStatusProxy Status = new ManagerStatusProxy();
        Status.m_SetMasterData(_monster_id, false);
        m_GetCacheRaidBossIcon(Status, _raid_id, _ParentObject, _Position, _ScaleRate, 1f, _RaidIconType);
    }
	/// <summary>
	/// Starts the coroutine and returns at once. The icon shows up under the parent some frames
	/// later, once the raid sheet exists.
	/// </summary>
	public void m_GetCacheRaidBossIcon(ManagerStatusProxy _ms, int _raid_id, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 0.6f, float _IconPosRate = 1f, e_RaidIconType _RaidIconType = e_RaidIconType.List)
	{
        base.StartCoroutine(m_GetCacheRaidBossIconCoroutine(_ms, _raid_id, _ParentObject, _Position, _ScaleRate, _IconPosRate, _RaidIconType));
	}
	/// <summary>
	/// The parent's name acts as a key for the icon it holds. If the parent already has children
	/// and its name matches this monster, nothing happens; otherwise the old children are destroyed
	/// and the name is reset before a new icon is built.
	/// </summary>
	private IEnumerator m_GetCacheRaidBossIconCoroutine(ManagerStatusProxy _ms, int _raid_id, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 0.6f, float _IconPosRate = 1f, e_RaidIconType _RaidIconType = e_RaidIconType.List)
	{
	    if (_ms == null || null == _ParentObject)
	    {
	        yield break;
	    }
	    if (_ms.data.id < 1)
	    {
	        yield break;
	    }
	    if (_ParentObject.transform.GetChildCount() > 0)
	    {
	        if (_ParentObject.name != _ms.data.resource_id.ToString() + _ms.data.type_id.ToString())
	        {
	            int no = 0;
	            while (no < _ParentObject.transform.GetChildCount())
	            {
	                UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(no).gameObject);
                    no++;
	            }
	            _ParentObject.name = "Parent";
	        }
	        else
            {
	            yield break;
	        }
	    }
	    int monsterSheetCount = _raid_id;
	    // Polls each frame until a raid sheet has loaded. The id and parent are checked again
	    // afterwards because the parent may have been destroyed while waiting; Unity's == null is
	    // true for destroyed objects.
	    while (null == SceneManager.g_RaidSheet)
	    {
	        yield return null;
	    }
	    GameObject MonsterIcon = null;
	    if (_ms.data.id < 1 || null == _ParentObject)
	    {
	        yield break;
	    }
	    MonsterIcon = UnityEngine.Object.Instantiate(SceneManager.g_RaidSheet.gameObject) as GameObject;
	    string SpriteName = string.Empty;
	    // Picks the sprite inside the sheet by icon style. Battle uses the bare unique_id, while
	    // List, Button and UnderGround prefix "l", "b" and "u"; unique_id 1203 as List gives
	    // "l1203". Any other value leaves the name empty.
	    switch (_RaidIconType)
	    {
	        case e_RaidIconType.Battle:
                SpriteName = _ms.data.unique_id.ToString();
	            break;
            case e_RaidIconType.List:
                SpriteName = "l" + _ms.data.unique_id.ToString();
	            break;
            case e_RaidIconType.Button:
	            SpriteName = "b" + _ms.data.unique_id.ToString();
                break;
	        case e_RaidIconType.UnderGround:
	            SpriteName = "u" + _ms.data.unique_id.ToString();
	            break;
	    }
	    MonsterIcon.GetComponent<UISprite>().spriteName = SpriteName;
	    // Writes resource_id, type_id and evolution_stage as concatenated digits into the parent's
	    // name. This is the key that later requests compare against.
	    _ParentObject.name = _ms.data.resource_id.ToString() + _ms.data.type_id.ToString() + _ms.data.evolution_stage.ToString();
	    // Copies the parent's layer so the camera drawing the parent also draws the icon. The
	    // position is local to the parent and the sprite is scaled by _ScaleRate.
	    MonsterIcon.layer = _ParentObject.layer;
	    Transform IconTransform = MonsterIcon.transform;
	    IconTransform.parent = _ParentObject.transform;
	    IconTransform.localPosition = _Position;
	    NGUIHelper.g_SetSpriteScale(MonsterIcon.GetComponent<UISprite>(), _ScaleRate);
	}
	/// <summary>
	/// Builds a raid icon without a parent and sends it to the method named _callback on _delegate.
	/// Unity's bool conversion treats a destroyed g_RaidSheet as missing, so the loop waits in that
	/// case too.
	/// </summary>
	public IEnumerator m_GetCacheRaidBossIcon(GameObject _delegate, string _callback, int _raid_id, ManagerStatusProxy _ms, e_RaidIconType _RaidIconType = e_RaidIconType.List)
	{
		GameObject MonsterIcon = null;
        DebugManager.G_SetDebugWarning("_raid_id : " + _raid_id);
		while (!SceneManager.g_RaidSheet)
		{
			yield return null;
		}
		MonsterIcon = (UnityEngine.Object.Instantiate(SceneManager.g_RaidSheet.gameObject) as GameObject);
		string SpriteName = string.Empty;
		switch (_RaidIconType)
		{
		case e_RaidIconType.Battle:
			SpriteName = _ms.data.unique_id.ToString();
			break;
		case e_RaidIconType.List:
			SpriteName = "l" + _ms.data.unique_id.ToString();
			break;
		case e_RaidIconType.Button:
			SpriteName = "b" + _ms.data.unique_id.ToString();
			break;
        case e_RaidIconType.UnderGround:
	        SpriteName = "u" + _ms.data.unique_id.ToString();
	        break;
		}
		MonsterIcon.GetComponent<UISprite>().spriteName = SpriteName;
		MonsterIcon.name = _ms.data.resource_id.ToString() + _ms.data.type_id.ToString() + _ms.data.evolution_stage.ToString();
		// Left inactive so it does not render before the receiver places it.
		MonsterIcon.SetActiveRecursively(false);
		_delegate.SendMessage(_callback, MonsterIcon);
		yield break;
	}
    /// <summary>
    /// Does not wait for anything. It expects g_RaidSheet to be loaded already and returns the
    /// sprite of an unparented, active clone named like the other raid icons.
    /// </summary>
    public UISprite m_GetCacheRaidBossIcon(int _monster_id, int _raid_id, e_RaidIconType _RaidIconType = e_RaidIconType.List)
    {
        ManagerStatusProxy Status = new ManagerStatusProxy();
        Status.m_SetMasterData(_monster_id, false);
        GameObject MonsterIcon = null;
        MonsterIcon = UnityEngine.Object.Instantiate(SceneManager.g_RaidSheet.gameObject) as GameObject;
        string SpriteName = string.Empty;
        switch (_RaidIconType)
        {
            case e_RaidIconType.Battle:
                SpriteName = Status.data.unique_id.ToString();
                break;
            case e_RaidIconType.List:
                SpriteName = "l" + Status.data.unique_id.ToString();
                break;
            case e_RaidIconType.Button:
                SpriteName = "b" + Status.data.unique_id.ToString();
                break;
            case e_RaidIconType.UnderGround:
                SpriteName = "u" + Status.data.unique_id.ToString();
                break;
        }
        MonsterIcon.GetComponent<UISprite>().spriteName = SpriteName;
        MonsterIcon.name = Status.data.resource_id.ToString() + Status.data.type_id.ToString() + Status.data.evolution_stage.ToString();
        return MonsterIcon.GetComponent<UISprite>();
    }
    /// <summary>
    /// Builds a status proxy from master data for the monster id, then forwards to the proxy
    /// overload.
    /// </summary>
    public void m_GetCacheMonsterIcon(int _monster_id, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f)
    {
        ManagerStatusProxy Status = new ManagerStatusProxy();
        Status.m_SetMasterData(_monster_id, false);
        m_GetCacheMonsterIcon(Status, _ParentObject, _Position, _ScaleRate);
    }
	/// <summary>
	/// Has two branches. A player character clones the player sheet chosen by the social user's sex
	/// and uses UserData.m_PlayerIconSpriteName as its sprite. A monster clones the sheet at
	/// sheet_id - 1. Its parent key is resource_id, type_id and evolution_stage joined, so 12, 3
	/// and 2 give "1232".
	/// </summary>
	private IEnumerator m_GetCacheMonsterIconCoroutine(ManagerStatusProxy _ms, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 0.6f, float _IconPosRate = 1f)
	{
	    if (_ms == null || null == _ParentObject)
	    {
	        yield break;
	    }
	    // Player characters skip the id check, because their icon does not come from master data.
	    if (!_ms.m_CheckPlayerCharacter() && _ms.data.id < 1)
	    {
	        yield break;
	    }
	    if (_ParentObject.transform.GetChildCount() > 0)
	    {
	        if (!_ms.m_CheckPlayerCharacter())
	        {
	            if (_ParentObject.name !=
	                _ms.data.resource_id.ToString() + _ms.data.type_id.ToString() +
	                _ms.data.evolution_stage.ToString())
	            {
	                int no = 0;
	                while (no < _ParentObject.transform.GetChildCount())
	                {
	                    UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(no).gameObject);
	                    no++;
	                }
	                _ParentObject.name = "Parent";
	            }
	            else
	            {
	                yield break;
	            }
	        }
	        else if (_ParentObject.name != this.userData.m_PlayerIconSpriteName)
	        {
	            int no2 = 0;
	            while (no2 < _ParentObject.transform.GetChildCount())
	            {
	                UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(no2).gameObject);
	                no2++;
	            }
	            _ParentObject.name = "Parent";
	        }
	        else
	        {
	            yield break;
	        }
	    }
	    GameObject MonsterIcon = null;
	    if (_ms.m_CheckPlayerCharacter())
	    {
	        // Waits until the player sheet list holds at least sex entries. Sex 2 therefore needs
	        // both sheets, and index sex - 1 then exists. If sex is below 1 the wait ends at once
	        // and the next check stops the coroutine.
	        while (SceneManager.g_PlayerSheet.Count < this.socialHelper.m_SocialUserData.sex)
	        {
	            yield return null;
	        }
	        if (null == _ParentObject)
	        {
	            yield break;
	        }
	        if (this.socialHelper.m_SocialUserData.sex < 1)
	        {
	            yield break;
	        }
	        MonsterIcon = UnityEngine.Object.Instantiate(SceneManager.g_PlayerSheet[this.socialHelper.m_SocialUserData.sex - 1].gameObject) as GameObject;
	        DebugManager.G_SetDebugWarning("m_PlayerIconSpriteName : " + this.userData.m_PlayerIconSpriteName);
	        string spriteName = this.userData.m_PlayerIconSpriteName;
	        MonsterIcon.GetComponent<UISprite>().spriteName = spriteName;
	        _ParentObject.name = spriteName;
	    }
	    else
	    {
	        // sheet_id 3 waits until three monster sheets are loaded, then reads index 2. This
	        // works because m_GetIconSheet appends the sheets in order.
	        while (SceneManager.g_MonsterSheet.Count < _ms.data.sheet_id)
	        {
	            yield return null;
	        }
	        // The parent may have been destroyed during the wait, so it is checked again before
	        // anything is attached.
	        if (null == _ParentObject)
	        {
	            yield break;
	        }
	        if (_ms.data.id < 1)
	        {
	            yield break;
	        }
	        MonsterIcon = UnityEngine.Object.Instantiate(SceneManager.g_MonsterSheet[_ms.data.sheet_id - 1].gameObject) as GameObject;
	        MonsterIcon.GetComponent<UISprite>().spriteName = _ms.data.unique_id.ToString();
	        _ParentObject.name = _ms.data.resource_id.ToString() + _ms.data.type_id.ToString() +
	                             _ms.data.evolution_stage.ToString();
	    }
	    MonsterIcon.layer = _ParentObject.layer;
	    Transform IconTransform = MonsterIcon.transform;
	    IconTransform.parent = _ParentObject.transform;
	    IconTransform.localPosition = _Position;
	    NGUIHelper.g_SetSpriteScale(MonsterIcon.GetComponent<UISprite>(), _ScaleRate);
	}
	public void m_GetCacheMonsterIcon(ManagerStatusProxy _ms, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 0.6f, float _IconPosRate = 1f)
	{
		base.StartCoroutine(this.m_GetCacheMonsterIconCoroutine(_ms, _ParentObject, _Position, _ScaleRate, _IconPosRate));
	}
	/// <summary>
	/// The callback variant does no parent-name check. For players it takes the sprite name from
	/// UserData.GetPlayerSpriteName. It sends an inactive, unparented icon named with the same key
	/// format as the other icon methods.
	/// </summary>
	public IEnumerator m_GetCacheMonsterIcon(GameObject _delegate, string _callback, ManagerStatusProxy _ms)
	{
		GameObject MonsterIcon = null;
		if (_ms.m_CheckPlayerCharacter())
		{
			while (SceneManager.g_PlayerSheet.Count < this.socialHelper.m_SocialUserData.sex)
			{
				yield return null;
			}
			MonsterIcon = (UnityEngine.Object.Instantiate(SceneManager.g_PlayerSheet[this.socialHelper.m_SocialUserData.sex - 1].gameObject) as GameObject);
			string spriteName = this.userData.GetPlayerSpriteName();
			MonsterIcon.GetComponent<UISprite>().spriteName = spriteName;
			MonsterIcon.name = spriteName;
		}
		else
		{
			while (SceneManager.g_MonsterSheet.Count < _ms.data.sheet_id)
			{
				yield return null;
			}
			MonsterIcon = (UnityEngine.Object.Instantiate(SceneManager.g_MonsterSheet[_ms.data.sheet_id - 1].gameObject) as GameObject);
			MonsterIcon.GetComponent<UISprite>().spriteName = _ms.data.unique_id.ToString();
			MonsterIcon.name = _ms.data.resource_id.ToString() + _ms.data.type_id.ToString() + _ms.data.evolution_stage.ToString();
		}
		MonsterIcon.SetActiveRecursively(false);
		_delegate.SendMessage(_callback, MonsterIcon);
		yield break;
	}
    /// <summary>
    /// Synchronous. It expects the monster's sheet to be loaded already and returns the sprite of
    /// an unparented clone.
    /// </summary>
    public UISprite m_GetCacheMonsterIcon(int _monster_id)
    {
        ManagerStatusProxy ms = new ManagerStatusProxy();
        ms.m_SetMasterData(_monster_id, false);
        GameObject MonsterIcon = null;
        MonsterIcon = UnityEngine.Object.Instantiate(SceneManager.g_MonsterSheet[ms.data.sheet_id - 1].gameObject) as GameObject;
        MonsterIcon.GetComponent<UISprite>().spriteName = ms.data.unique_id.ToString();
        MonsterIcon.name = ms.data.resource_id.ToString() + ms.data.type_id.ToString() + ms.data.evolution_stage.ToString();
        return MonsterIcon.GetComponent<UISprite>();
    }
	/// <summary>
	/// Does not wait. It returns false when the monster's sheet is not loaded yet or its template
	/// was destroyed, so the caller can try again later. Both the parent and the icon are named
	/// with the master id, and the icon sits 10 units below _Position at a fixed z. Each success
	/// also adds the sprite to m_PickUpMonsters.
	/// </summary>
	public bool m_GetCachePickUpIcon(ManagerStatusProxy _ms, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f)
	{
		if (SceneManager.g_MonsterSheet.Count < _ms.data.sheet_id || null == SceneManager.g_MonsterSheet[_ms.data.sheet_id - 1])
		{
			return false;
		}
		GameObject MonsterIcon = null;
		MonsterIcon = UnityEngine.Object.Instantiate(SceneManager.g_MonsterSheet[_ms.data.sheet_id - 1].gameObject) as GameObject;
		MonsterIcon.GetComponent<UISprite>().spriteName = _ms.data.unique_id.ToString();
		_ParentObject.name =_ms.data.id.ToString();
		MonsterIcon.layer = _ParentObject.layer;
		Transform IconTransform = MonsterIcon.transform;
		IconTransform.parent = _ParentObject.transform;
		IconTransform.name = _ms.data.id.ToString();
		IconTransform.localPosition = new Vector3(0f + _Position.x, -10f + _Position.y, 300000f);
		NGUIHelper.g_SetSpriteScale(MonsterIcon.GetComponent<UISprite>(), _ScaleRate);
		this.m_PickUpMonsters.Add(MonsterIcon.GetComponent<UISprite>());
		return true;
	}
	/// <summary>
	/// Waits for the item sheet before looking at the parent, then uses the same parent-name key,
	/// here the item resource id. The sprite name is the id itself, so 105 gives "105". With
	/// _enabled false the sprite is still created and scaled, but it stays hidden.
	/// </summary>
	public IEnumerator m_GetCacheItemIconCoroutine(int _ItemResourceId, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f,bool _enabled = true)
	{
	    while (SceneManager.g_ItemSheet == null)
	    {
	        yield return null;
	    }
	    if (null == _ParentObject)
	    {
	        yield break;
	    }
	    if (_ParentObject.transform.GetChildCount() > 0)
	    {
	        if (_ParentObject.name != _ItemResourceId.ToString())
	        {
	            int no = 0;
	            while (no < _ParentObject.transform.GetChildCount())
	            {
	                UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(no).gameObject);
	                no++;
	            }
	            _ParentObject.name = "Parent";
	        }
	        else
	        {
	            yield break;
	        }
	    }
	    GameObject ItemIcon = UnityEngine.Object.Instantiate(SceneManager.g_ItemSheet.gameObject) as GameObject;
	    ItemIcon.name = "icon";
	    ItemIcon.layer = _ParentObject.layer;
	    Transform IconTransform = ItemIcon.transform;
	    IconTransform.parent = _ParentObject.transform;
	    IconTransform.localPosition = _Position;
	    UISprite sprite = ItemIcon.GetComponent<UISprite>();
	    sprite.spriteName = _ItemResourceId.ToString();
	    sprite.enabled = _enabled;
	    _ParentObject.name = _ItemResourceId.ToString();
	    NGUIHelper.g_SetSpriteScale(ItemIcon.GetComponent<UISprite>(), _ScaleRate);
	}
	/// <summary>
	/// Starts the item coroutine and returns at once.
	/// </summary>
	public void m_GetCacheItemIcon(int _ItemResourceId, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f,bool _enabled = true)
	{
		base.StartCoroutine(this.m_GetCacheItemIconCoroutine(_ItemResourceId, _ParentObject, _Position, _ScaleRate, _enabled));
	}
    /// <summary>
    /// Synchronous item icon with no parent. It is therefore put on the UI object layer explicitly.
    /// Setting sprite.name renames the GameObject, so the "icon" name set just before is replaced
    /// by the id.
    /// </summary>
    public UISprite m_GetCacheItemIcon(int _ItemResourceId,float _ScaleRate = 1f,bool _enabled = true)
    {
        GameObject ItemIcon = UnityEngine.Object.Instantiate(SceneManager.g_ItemSheet.gameObject) as GameObject;
        ItemIcon.name = "icon";
        Transform IconTransform = ItemIcon.transform;
        IconTransform.localPosition = Vector3.zero;
        NGUIHelper.g_SetUILayer(ItemIcon, E_LayerTags.cUIObjectLayer);
        UISprite sprite = ItemIcon.GetComponent<UISprite>();
        sprite.spriteName = _ItemResourceId.ToString();
        sprite.enabled = _enabled;
        sprite.name = _ItemResourceId.ToString();
        NGUIHelper.g_SetSpriteScale(ItemIcon.GetComponent<UISprite>(), _ScaleRate);
        return sprite;
    }

    /// <summary>
    /// Checks the parent before waiting for the costume sheet, unlike the item variant. The sprite
    /// name is "COS" plus the body id padded to three digits: 7 gives "COS007" and 1234 gives
    /// "COS1234". The parent ends up named with that sprite name.
    /// </summary>
    public IEnumerator m_GetCacheCostumeIconCoroutine(int _BodyId, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f, bool _enabled = true)
    {
        if (_ParentObject.transform.GetChildCount() > 0)
        {
            if (_ParentObject.name != _BodyId.ToString())
            {
                int no = 0;
                while (no < _ParentObject.transform.GetChildCount())
                {
                    UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(no).gameObject);
                    no++;
                }
                _ParentObject.name = "Parent";
            }
            else
            {
                yield break;
            }
        }
        while (SceneManager.g_CostumeSheet == null)
        {
            yield return null;
        }
        GameObject ItemIcon = UnityEngine.Object.Instantiate(SceneManager.g_CostumeSheet.gameObject) as GameObject;
        ItemIcon.name = "icon";
        ItemIcon.layer = _ParentObject.layer;
        Transform IconTransform = ItemIcon.transform;
        IconTransform.parent = _ParentObject.transform;
        IconTransform.localPosition = _Position;
        UISprite sprite = ItemIcon.GetComponent<UISprite>();
        string spriteName = string.Format("COS{0:000}", _BodyId);
        sprite.spriteName = spriteName;
        sprite.enabled = _enabled;
        _ParentObject.name = spriteName;
        NGUIHelper.g_SetSpriteScale(ItemIcon.GetComponent<UISprite>(), _ScaleRate);
    }
    public void m_GetCacheCostumeIcon(int _BodyId, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 1f, bool _enabled = true)
    {
        base.StartCoroutine(this.m_GetCacheCostumeIconCoroutine(_BodyId, _ParentObject, _Position, _ScaleRate, _enabled));
    }
    /// <summary>
    /// Synchronous costume icon on the UI object layer. The GameObject ends up named with the bare
    /// body id, because sprite.name renames it.
    /// </summary>
    public UISprite m_GetCacheCostumeIcon(int _BodyId, float _ScaleRate = 1f, bool _enabled = true)
    {
        GameObject ItemIcon = UnityEngine.Object.Instantiate(SceneManager.g_CostumeSheet.gameObject) as GameObject;
        ItemIcon.name = "icon";
        Transform IconTransform = ItemIcon.transform;
        IconTransform.localPosition = Vector3.zero;
        NGUIHelper.g_SetUILayer(ItemIcon, E_LayerTags.cUIObjectLayer);
        UISprite sprite = ItemIcon.GetComponent<UISprite>();
        string spriteName = string.Format("COS{0:000}", _BodyId);
        sprite.spriteName = spriteName;
        sprite.enabled = _enabled;
        sprite.name = _BodyId.ToString();
        NGUIHelper.g_SetSpriteScale(ItemIcon.GetComponent<UISprite>(), _ScaleRate);
        return sprite;
    }
	/// <summary>
	/// The target is the tutorial's player icon slot when one is given, otherwise the scene's user
	/// info icon. Only the first child is destroyed when the name differs from the current player
	/// sprite name. The coroutine then waits for both mPlayer sheets and clones the one for sex -
	/// 1.
	/// </summary>
	public IEnumerator m_GetCachePlayerIconCoroutine(int _taktLevel = 1, TutorialUserInfo _tutorialObj = null)
	{
		GameObject _ParentObject;
		if (_tutorialObj != null)
		{
			_ParentObject = _tutorialObj.playerIconParent.gameObject;
		}
		else
		{
			_ParentObject = this.sceneManager.m_SceneUserInfo.m_PlayerIcon;
		}
		if (_ParentObject.transform.GetChildCount() > 0)
		{
			if (_ParentObject.name != this.userData.m_PlayerIconSpriteName)
			{
				UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(0).gameObject);
				_ParentObject.name = "Parent";
			}
			else
			{
				yield break;
			}
		}
		while (SceneManager.g_mPlayerSheet.Count < 2)
		{
			yield return null;
		}
		GameObject playerIcon = UnityEngine.Object.Instantiate(SceneManager.g_mPlayerSheet[this.socialHelper.m_SocialUserData.sex - 1].gameObject) as GameObject;
		string playerRes = this.userData.m_PlayerIconSpriteName;
		_ParentObject.name = playerRes;
		playerIcon.name = playerRes;
		playerIcon.layer = _ParentObject.layer;
		Transform IconTransform = playerIcon.transform;
		IconTransform.parent = _ParentObject.transform;
		IconTransform.localPosition = new Vector3(0f, 0f, 0f);
		IconTransform.GetComponent<UISprite>().spriteName = playerRes;
		NGUIHelper.g_SetSpriteScale(playerIcon.GetComponent<UISprite>(), 1f);
		yield break;
	}
	public void m_GetCachePlayerIcon(int _taktLevel = 1, TutorialUserInfo _tutorialObj = null)
	{
		base.StartCoroutine(this.m_GetCachePlayerIconCoroutine(_taktLevel, _tutorialObj));
	}
	/// <summary>
	/// The friend's sex picks the g_PlayerSheet template, so sex 1 uses index 0.
	/// UserData.GetFriendSpriteName supplies both the sprite name and the parent's new name.
	/// </summary>
	public IEnumerator m_GetCacheFriendIconCoroutine(SocialFriendData _FriendData, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 0.6f, float _IconPosRate = 1f)
	{
		if (_ParentObject.transform.GetChildCount() > 0)
		{
			if (_ParentObject.name != this.userData.m_PlayerIconSpriteName)
			{
				int no = 0;
				while (no < _ParentObject.transform.GetChildCount())
				{
					UnityEngine.Object.Destroy(_ParentObject.transform.GetChild(no).gameObject);
					no++;
				}
				_ParentObject.name = "Parent";
			}
			else
			{
				yield break;
			}
		}
		while (SceneManager.g_mPlayerSheet.Count < 1)
		{
			yield return null;
		}
		GameObject MonsterIcon = null;
		MonsterIcon = (UnityEngine.Object.Instantiate(SceneManager.g_PlayerSheet[_FriendData.sex - 1].gameObject) as GameObject);
		string spriteName = UserData.GetFriendSpriteName(_FriendData);
		MonsterIcon.GetComponent<UISprite>().spriteName = spriteName;
		_ParentObject.name = spriteName;
		MonsterIcon.layer = _ParentObject.layer;
		Transform IconTransform = MonsterIcon.transform;
		IconTransform.parent = _ParentObject.transform;
		IconTransform.localPosition = _Position;
		NGUIHelper.g_SetSpriteScale(MonsterIcon.GetComponent<UISprite>(), _ScaleRate);
		yield break;
	}
	public void m_GetCacheFriendIcon(SocialFriendData _FriendData, GameObject _ParentObject, Vector3 _Position, float _ScaleRate = 0.6f, float _IconPosRate = 1f)
	{
		base.StartCoroutine(this.m_GetCacheFriendIconCoroutine(_FriendData, _ParentObject, _Position, _ScaleRate, _IconPosRate));
	}
	/// <summary>
	/// Shows the loading indicator for the whole download. On error it logs the monster id, shows
	/// error window 404 and ends without calling back. On success the model gets a
	/// BattleQuestMonster component and the status, and is raised 100 units.
	/// </summary>
	public IEnumerator m_GetCacheMonster(GameObject _delegate, string _callback, ManagerStatusProxy _status)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelMonster + _status.resource_name, ref version);
		this.socialHelper.SetLoading(true);
		using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_SetErrorWindow), null));
			this.socialHelper.SetLoading(false);
			if (www.error != null)
			{
				DebugManager.G_SetDebugWarning(string.Format("monster_id: {0}\n", _status.data.id));
				DebugManager.G_SetDebugError(www.error);
				this.socialHelper.m_SetErrorWindow(404, null, null);
				yield break;
			}
			AssetBundle assetBundle = www.assetBundle;
			GameObject MonsterObject = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
			BattleQuestMonster QuestMonster = MonsterObject.AddComponent<BattleQuestMonster>();
			QuestMonster._Trans.localPosition = Vector3.up * 100f;
			if (_status != null)
			{
				QuestMonster._Status = _status;
			}
			// Waits one frame before handing the model over, so the new component's Start has run
			// by the time the receiver gets it.
			yield return null;
			_delegate.SendMessage(_callback, MonsterObject);
			// The bundle is freed only after the receiver has the instance. The instance keeps
			// working because Unload(false) does not destroy loaded objects.
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// A player character is built locally with PlayerCreater instead of being downloaded. The
	/// weapon comes from takt level 0 and the sex from the social user. The body id is raised to at
	/// least 1, so 0 becomes 1. Monsters follow the same download path as the SendMessage overload,
	/// but report back through the delegate.
	/// </summary>
	public IEnumerator m_GetCacheMonster(ManagerStatusProxy _status, CacheGameObjectEventHandler _callback)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		if (_status.m_CheckPlayerCharacter())
		{
            GameObject ModelObject = null;
		    PlayerCreater.PlayerCreateParameter playerParameter = new PlayerCreater.PlayerCreateParameter();
            playerParameter._rWeaponID = SingleObject<UserData>.instance.m_GetTaktLevel(0);
            playerParameter._sexID = this.socialHelper.m_SocialUserData.sex;
		    playerParameter._bodyID = this.socialHelper.m_SocialUserData.player_body_id < 1 ? 1 : this.socialHelper.m_SocialUserData.player_body_id;
            playerParameter._effect = true;
		    yield return base.StartCoroutine(SingleObject<PlayerCreater>.instance.Create(playerParameter));
		    ModelObject = playerParameter._catch;
			// Layer 17 is set on the root and on every descendant that GetComponentsInChildren
			// returns, which includes the root itself. A child's layer does not follow its parent.
			ModelObject.layer = 17;
			Transform[] allChildren = ModelObject.GetComponentsInChildren<Transform>();
			for (int i = 0; i < allChildren.Length; i++)
			{
				Transform child = allChildren[i];
				child.gameObject.layer = 17;
			}
			BattleQuestMonster QuestMonster = ModelObject.AddComponent<BattleQuestPlayer>();
            BM_Common.TaktEffectPlayer(playerParameter); 
			// The player component gets a new proxy built from _status with the extra flag set,
			// not _status itself, and is placed at the local origin.
			QuestMonster._Status = new ManagerStatusProxy(_status, true);
			QuestMonster._Trans.localPosition = Vector3.zero;
			_callback(ModelObject);
			yield break;
		}
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelMonster + _status.resource_name, ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_SetErrorWindow), null));
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(string.Format("monster_id: {0}\n", _status.data.id, www.error));
				this.socialHelper.m_SetErrorWindow(404, null, null);
				yield break;
			}
			AssetBundle assetBundle = www.assetBundle;
			GameObject MonsterObject = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
			BattleQuestMonster QuestMonster = MonsterObject.AddComponent<BattleQuestMonster>();
			QuestMonster._Trans.localPosition = Vector3.up * 100f;
			if (_status != null)
			{
				QuestMonster._Status = _status;
			}
			yield return null;
			_callback(MonsterObject);
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// A raid id below 1 picks the generic tips loader. Otherwise the raid id is appended, so 4
	/// gives "ui/quest/raid/RaidLoading4". On error the coroutine shows the 404 window and sends
	/// nothing.
	/// </summary>
	public IEnumerator m_GetLoadingMotion(GameObject _delegate, string _callback, int _raid_id)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		int version = 0;
		string resourcePath = string.Empty;
		if (_raid_id < 1)
		{
			resourcePath = this.m_GetPlatformResourceFormat("ui/quest/TipsLoading", ref version);
		}
		else
		{
			resourcePath = this.m_GetPlatformResourceFormat("ui/quest/raid/RaidLoading" + _raid_id.ToString(), ref version);
		}
		DebugManager.G_SetDebugWarning("m_GetLoadingMotion : " + resourcePath);
		this.socialHelper.SetLoading(true);
		using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_SetErrorWindow), null));
			this.socialHelper.SetLoading(false);
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(www.error);
				this.socialHelper.m_SetErrorWindow(404, null, null);
				yield break;
			}
			AssetBundle assetBundle = www.assetBundle;
			GameObject LoadObject = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
			_delegate.SendMessage(_callback, LoadObject);
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// No timeout handler is passed, so a failure is only logged. On success the banner is parented
	/// under _parent and kept in SceneManager.m_gachaBanner, which m_GetCacheGacheEventBanner waits
	/// for.
	/// </summary>
	public IEnumerator m_SetGachaBanner(Transform _parent)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat("ui/banner/gacha_banner", ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, null, null));
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(www.error);
			}
            else
            {
                AssetBundle gachaAssetBundle = www.assetBundle;
                GameObject banner = (GameObject)UnityEngine.Object.Instantiate(gachaAssetBundle.mainAsset);
                banner.transform.parent = _parent;
                banner.name = "GachaBannerSprite";
                this.sceneManager.m_gachaBanner = banner.gameObject;
                gachaAssetBundle.Unload(false);
                gachaAssetBundle = null;
                www.Dispose();
            }
		}
		yield break;
    }
    /// <summary>
    /// Keeps only the first UISprite found in the instantiated prefab. It moves that sprite under
    /// _parent and stores it as SceneManager.m_myPageBanner, the template for the event and sub
    /// banners.
    /// </summary>
    public IEnumerator m_SetMyPageBanner(Transform _parent)
    {
        while (!Caching.ready)
        {
            yield return null;
        }
        int version = 0;
        string resourcePath = this.m_GetPlatformResourceFormat("ui/banner/banner", ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
        {
            yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, null, null));
            if (www.error != null)
            {
                DebugManager.G_SetDebugError(www.error);
            }
            else
            {
                AssetBundle myPageAssetBundle = www.assetBundle;
                GameObject banner = (GameObject)UnityEngine.Object.Instantiate(myPageAssetBundle.mainAsset);
                UISprite us = banner.GetComponentInChildren<UISprite>();
                us.transform.parent = _parent;
                us.gameObject.name = "myPageBanner";
                this.sceneManager.m_myPageBanner = us.gameObject;
                // The sprite was moved out before this line, so destroying the rest of the prefab
                // does not take the sprite with it.
                UnityEngine.Object.Destroy(banner);
                myPageAssetBundle.Unload(false);
                myPageAssetBundle = null;
                www.Dispose();
            }
        }
        yield break;
    }
	/// <summary>
	/// Waits for the My Page template. A sprite is cloned into an empty parent only the first time;
	/// later calls find the existing sprite and just change its spriteName. The button tint target
	/// is wired only for EventBanner outside the tutorial. EventQuest banners pivot at the bottom.
	/// MakePixelPerfect resizes the sprite to its atlas size.
	/// </summary>
	public IEnumerator m_GetCacheEventBannerInfo(GameObject parent, e_EventBannerType type)
	{
		while (!this.sceneManager.m_myPageBanner)
		{
			yield return null;
		}
		MasterBannerData masterBanner = new MasterBannerData();
		MasterBannerData.s_Banner banner = masterBanner.m_GetEventBanner(type);
        UISprite us = null; 
        if (parent.transform.childCount == 0)
        {
            GameObject bannerSprite = (GameObject)UnityEngine.Object.Instantiate(this.sceneManager.m_myPageBanner);
            us = bannerSprite.GetComponentInChildren<UISprite>();
            us.transform.parent = parent.transform;
            us.transform.localPosition = Vector3.zero;

            if (type == e_EventBannerType.EventBanner && !sceneManager.m_TutorialFlag)
            {
                parent.GetComponent<NGUIButtonColor>().targetSprite = us;
            }
        }
        else
        {
            us = parent.GetComponentInChildren<UISprite>();
        }
        if (type == e_EventBannerType.EventQuest)
        {
            us.pivot = UIWidget.Pivot.Bottom;
        }
        us.spriteName = banner.sprite_name;
		us.MakePixelPerfect();
		yield break;
	}
    /// <summary>
    /// Same pattern as the event banner, but it clones the gacha template and always takes the
    /// EventGacha record.
    /// </summary>
    public IEnumerator m_GetCacheGacheEventBanner(GameObject parent)
    {
        while (!this.sceneManager.m_gachaBanner)
        {
            yield return null;
        }
        MasterBannerData masterBanner = new MasterBannerData();
        MasterBannerData.s_Banner banner = masterBanner.m_GetEventBanner(e_EventBannerType.EventGacha);
        UISprite us = null;
        if (parent.transform.childCount == 0)
        {
            GameObject bannerSprite = (GameObject)UnityEngine.Object.Instantiate(this.sceneManager.m_gachaBanner);
            us = bannerSprite.GetComponentInChildren<UISprite>();
            us.transform.parent = parent.transform;
            us.transform.localPosition = Vector3.zero;
        }
        else
        {
            us = parent.GetComponentInChildren<UISprite>();
        }
        us.spriteName = banner.sprite_name;
        us.MakePixelPerfect();
        yield break;
    }
    /// <summary>
    /// Activates the parent first. If master data has no sub-banner sprite name, the parent is
    /// hidden again and nothing is built. Otherwise the banner record is given to the parent's
    /// NGUIBannerItem and the sprite is shown.
    /// </summary>
    public IEnumerator m_GetCacheMyPageBannerInfo(GameObject _parent,e_EventBannerType type = default(e_EventBannerType))
    {
        while (!this.sceneManager.m_myPageBanner)
        {
            yield return null;
        }
        _parent.SetActiveRecursively(true);
        MasterBannerData masterBanner = new MasterBannerData();
		MasterBannerData.s_Banner subBanner = masterBanner.m_GetEventBanner(e_EventBannerType.EventSubBanner);
		if(string.IsNullOrEmpty(subBanner.sprite_name))
		{
			_parent.gameObject.SetActiveRecursively(false);//バナーが存在しない場合は回避する
			yield break;
		}
		UISprite us = null;
		if (_parent.transform.childCount == 0)
		{
            GameObject bannerSprite = (GameObject)UnityEngine.Object.Instantiate(this.sceneManager.m_myPageBanner);
			us = bannerSprite.GetComponentInChildren<UISprite>();
			us.transform.parent = _parent.transform;
			us.transform.localPosition = Vector3.zero;
		}
		else
		{
			us = _parent.GetComponentInChildren<UISprite>();
		}
		_parent.GetComponent<NGUIBannerItem>().m_Banner = subBanner;
		us.spriteName = subBanner.sprite_name;
        us.MakePixelPerfect();
        yield break;
    }
	/// <summary>
	/// When a quest event banner already exists, null is passed and the delegate reuses its own
	/// copy. Otherwise a fresh copy of the My Page template is made. This branch waits for
	/// that template to load.
	/// </summary>
	public IEnumerator m_GetCacheQuestEventBannerInfo(SceneManager _delegate, Transform _Parent, int _quest_event_master_id)
	{
        if (this.sceneManager.m_QuestEventBanner != null)
        {
            _delegate.m_CreateQuestEventBanner(null, _Parent, _quest_event_master_id);
            yield break;
        }
        // Also waits for the cache system, although this branch downloads nothing itself.
        while (!Caching.ready || !this.sceneManager.m_myPageBanner)
        {
            yield return null;
        }
        GameObject banner = (GameObject)UnityEngine.Object.Instantiate(this.sceneManager.m_myPageBanner);
        _delegate.m_CreateQuestEventBanner(banner, _Parent, _quest_event_master_id);
		yield break;
	}
    /// <summary>
    /// Loads the gacha banner again and stores the whole instantiated prefab, without a parent, in
    /// SceneManager.m_gachaBanner. It then tells the SceneGacha through m_GetBannerCallBack. On
    /// error the callback is never made.
    /// </summary>
    public IEnumerator m_GetCacheGachaBannerInfo(SceneGacha _delegate)
    {
        while (!Caching.ready)
        {
            yield return null;
        }
        int version = 0;
        string resourcePath = this.m_GetPlatformResourceFormat("ui/banner/gacha_banner", ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
        {
            yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, null, null));
            if (www.error != null)
            {
                DebugManager.G_SetDebugError(www.error);
            }
            else
            {
                AssetBundle assetBundle = www.assetBundle;
                GameObject banner = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
                this.sceneManager.m_gachaBanner = banner;
                _delegate.m_GetBannerCallBack();
                assetBundle.Unload(false);
                assetBundle = null;
                www.Dispose();
            }
        }
        yield break;
    }
	private void SetGachaBanner(Transform _parent, AssetBundle _bundle, MasterBannerData.s_Banner _detail)
	{
        Transform bannerExist = _parent.FindChild(_detail.sprite_name);
        if (bannerExist != null) { return; }

		GameObject gachaBanner = (GameObject)UnityEngine.Object.Instantiate(_bundle.mainAsset);
		gachaBanner.name = _detail.sprite_name;
		Transform bannerTrans = gachaBanner.transform;
		bannerTrans.parent = _parent;
		bannerTrans.localPosition = new Vector3(-31f,-108f, -150f);
		UISprite sprite = bannerTrans.GetComponent<UISprite>();
		sprite.spriteName = _detail.sprite_name;
		NGUIHelper.g_SetSpriteScale(sprite, 1f);
	    if (this.sceneManager.m_TutorialFlag && _detail.sprite_name == "gacha_banner3")
	    {
	        sprite.spriteName = "gacha_banner0";
	    }
	}
	/// <summary>
	/// Starts building the world maps and returns at once. The scene learns about each map through
	/// its m_OnCreate callbacks.
	/// </summary>
	public void m_CreateWorldMap(SceneQuest _scene, Transform _delegate, Camera _camera, e_LandType _LandType)
	{
		base.StartCoroutine(this.m_CreateWorldMapCoroutine(_scene, _delegate, _camera, _LandType));
	}
	/// <summary>
	/// For each land of the requested type it loads "QuestWorldMap" plus the land id padded to
	/// three digits, so id 7 gives "QuestWorldMap007". The first failed download shows the 404
	/// window and stops the loop, so later lands are never built. Maps are created inactive and
	/// passed to the scene callback for their land type, with their position in the list as the
	/// index.
	/// </summary>
	private IEnumerator m_CreateWorldMapCoroutine(SceneQuest _scene, Transform _delegate, Camera _camera, e_LandType _LandType)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		MasterQuestData masterQuest = new MasterQuestData();
		List<MasterQuestData.s_Land> landList = masterQuest.m_GetLandList(_LandType);
		int i = 0;
		while (i < landList.Count)
		{
			MasterQuestData.s_Land land = landList[i];
			string resourceName = "QuestWorldMap" + land.id.ToString("000");
			int version = 0;
			string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_UIQuest + resourceName, ref version);
            using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
			{
				yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_SetErrorWindow), null));
				if (www.error != null)
				{
					DebugManager.G_SetDebugError(www.error);
					this.socialHelper.m_SetErrorWindow(404, null, null);
					yield break;
				}
				AssetBundle assetBundle = www.assetBundle;
				GameObject loadMap = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
				// The map's own UIPanel is removed, so the map falls under the panel already above
				// _delegate's first child.
				if (loadMap.GetComponent<UIPanel>() != null)
				{
					UnityEngine.Object.Destroy(loadMap.GetComponent<UIPanel>());
				}
				NGUIHelper.g_SetUILayer(loadMap, E_LayerTags.cUIObjectLayer);
				loadMap.name = resourceName;
				loadMap.transform.parent = _delegate.GetChild(0);
				NGUIWorldMap nGUIWorldMap = loadMap.GetComponent<NGUIWorldMap>();
				nGUIWorldMap.Initialize(_scene, _camera, land, i);
				nGUIWorldMap.gameObject.SetActiveRecursively(false);
				switch (land.type)
				{
				case e_LandType.Normal:
					_scene.m_OnCreateMap(nGUIWorldMap);
					break;
				case e_LandType.Special:
					_scene.m_OnCreateSpecialMap(nGUIWorldMap);
					break;
				case e_LandType.Event:
					_scene.m_OnCreateEventMap(nGUIWorldMap);
					break;
				}
				assetBundle.Unload(false);
				assetBundle = null;
			}
			i++;
		}
		yield break;
	}
	/// <summary>
	/// Parents the detail bundle under _parent, then configures the UISprite on _parent's first
	/// child. It places that sprite at a fixed local position and names it after the map, so map 5
	/// gives "quest_map5".
	/// </summary>
	public IEnumerator m_GetAreaStorySprite(int _areaId, int _mapId, Transform _parent)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat("ui/quest/quest_map_detail", ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.socialHelper.m_SetErrorWindow), null));
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(www.error);
				this.socialHelper.m_SetErrorWindow(404, null, null);
				yield break;
			}
			AssetBundle assetBundle = www.assetBundle;
			GameObject QuestAreaStory = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
			QuestAreaStory.name = CacheManager.g_AreaStoryResourceName;
			QuestAreaStory.transform.parent = _parent;
			UISprite Sprite = _parent.GetChild(0).GetComponent<UISprite>();
			Sprite.transform.localPosition = new Vector3(0f, -116f, 50f);
			Sprite.spriteName = CacheManager.g_AreaStorySpriteName + _mapId.ToString();
			NGUIHelper.g_SetSpriteScale(Sprite, 1f);
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// Runs the player models, the enemy models and the stage strictly in order. A failing step
	/// calls m_InitQuestModelFailure and ends only its own coroutine, so the steps after it still
	/// run.
	/// </summary>
	public IEnumerator m_InitQuestModel()
	{
		yield return base.StartCoroutine(this.m_GetBattleQuestPlayerMonsters());
		yield return base.StartCoroutine(this.m_GetBattleQuestEnemyMonsters());
		yield return base.StartCoroutine(this.m_InitQuestStage());
		yield break;
	}
	/// <summary>
	/// Loads the shared effect bundle and gives its main asset to EffectStorage before the bundle
	/// is unloaded. An error or timeout shows the retry dialog.
	/// </summary>
	public IEnumerator m_GetVFXModel()
	{
		while (!Caching.ready)
		{
			yield return null;
		}
        if (null == this.userData)
        {
            this.userData = SingleObject<UserData>.instance;
        }
		string resourceName = "VFX";
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelEffect + resourceName, ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.m_InitQuestModelFailure), null));
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(www.error);
				this.m_InitQuestModelFailure(0, null, null);
				yield break;
			}
			AssetBundle assetBundle = www.assetBundle;
			SingleObject<EffectStorage>.instance.CacheStorage(assetBundle.mainAsset as GameObject);
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// Loads the camera bundle into CameraStorage. A download error ends the coroutine without
	/// showing anything; only a timeout reaches the retry dialog.
	/// </summary>
	public IEnumerator m_GetAbilityCameraModel()
	{
		while (!Caching.ready)
		{
			yield return null;
		}
        if (null == this.userData)
        {
            this.userData = SingleObject<UserData>.instance;
        }
		string resourceName = "Camera";
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelCamera + resourceName, ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.m_InitQuestModelFailure), null));
			if (www.error != null)
			{
				yield break;
			}
			AssetBundle assetBundle = www.assetBundle;
			SingleObject<CameraStorage>.instance.CacheStorage(assetBundle.mainAsset as GameObject);
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// Its parameters match ResponseTimeOutHandler so it can be used as one, but they are ignored.
	/// The dialog names m_InitQuestModel on this GameObject as the message to send for a retry.
	/// </summary>
	private void m_InitQuestModelFailure(int code = 0, GameObject _delegate = null, string _callback = null)
	{
        this.sceneManager.m_SetDialogWindow("無法連線", "請在訊號良好的地方重試。", base.gameObject, "m_InitQuestModel", 0);
	}
	/// <summary>
	/// Builds the local player model the same way as m_GetCacheMonster, but takes the status from
	/// the first slot of the deck currently in use. It hands the model over by SendMessage.
	/// </summary>
	public IEnumerator m_GetPlayerModel(GameObject _Delegate, string _CallBack)
	{
        GameObject ModelObject = null;
		PlayerCreater.PlayerCreateParameter playerParameter = new PlayerCreater.PlayerCreateParameter();
        playerParameter._rWeaponID = SingleObject<UserData>.instance.m_GetTaktLevel(0);
        playerParameter._sexID = this.socialHelper.m_SocialUserData.sex;
        playerParameter._bodyID = this.socialHelper.m_SocialUserData.player_body_id < 1 ? 1 : this.socialHelper.m_SocialUserData.player_body_id;
        playerParameter._effect = true;
        yield return base.StartCoroutine(SingleObject<PlayerCreater>.instance.Create(playerParameter));
        ModelObject = playerParameter._catch;
		ModelObject.layer = 17;
		Transform[] allChildren = ModelObject.GetComponentsInChildren<Transform>();
		for (int i = 0; i < allChildren.Length; i++)
		{
			Transform child = allChildren[i];
			child.gameObject.layer = 17;
		}
		BattleQuestMonster QuestMonster = ModelObject.AddComponent<BattleQuestPlayer>();
        BM_Common.TaktEffectPlayer(playerParameter); 
		QuestMonster._Status = this.userData.m_GetLocationDeck(this.userData.M_UseDeck)[0];
		DebugManager.G_SetDebugWarning(QuestMonster._Status.monster_attack_value.ToString());
		QuestMonster._Trans.localPosition = Vector3.zero;
		_Delegate.SendMessage(_CallBack, ModelObject);
		yield break;
	}
	/// <summary>
	/// Rebuilds the player-side battle models. Existing ones are destroyed and the list is cleared
	/// first, and _SorcialSwitch stays true while the rebuild runs. Each non-null deck entry is
	/// handled in deck order. A player character gets resource_id 1 and is built with
	/// PlayerCreater. A monster is downloaded only when its resource_id is at least 1, and any
	/// other entry is skipped. Each model lands under ModelPlayer on layer 17 and is added to
	/// _MineMonsters.
	/// </summary>
	private IEnumerator m_GetBattleQuestPlayerMonsters()
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		ManagerStatusProxy[] MyMonsters = this.userData.m_GetActiveMonsterDeck(this.userData.M_UseDeck, e_formation_type.normal, e_StatusType.None, true, true);
		if (SingleObject<BattleQuestManager>.isInstance())
		{
			SingleObject<BattleQuestManager>.instance._SorcialSwitch = true;
			foreach (BattleQuestMonster monster in SingleObject<BattleQuestManager>.instance._MineMonsters)
			{
                if (null == monster)
                {
                    continue;
                }
                UnityEngine.Object.Destroy(monster.gameObject); 
			}
			SingleObject<BattleQuestManager>.instance._MineMonsters.Clear();
		}
		Transform ManagerModelPlayer = SingleObject<BattleQuestManager>.instance.transform.FindChild("ModelPlayer");
		int i = 0;
		// Clears any leftover children of ModelPlayer. The loop reaches every child because
		// Destroy takes effect at the end of the frame.
		while (i < ManagerModelPlayer.childCount)
		{
			UnityEngine.Object.Destroy(ManagerModelPlayer.GetChild(i).gameObject);
			i++;
		}
		for (int j = 0; j < MyMonsters.Length; j++)
		{
			ManagerStatusProxy StatusProxy = MyMonsters[j];
			if (StatusProxy != null)
			{
				GameObject ModelObject = null;
                //プレイヤーの表示
				if (StatusProxy.m_CheckPlayerCharacter())
				{
                    StatusProxy.data.resource_id = 1;
				    PlayerCreater.PlayerCreateParameter playerParameter = new PlayerCreater.PlayerCreateParameter();
                    playerParameter._rWeaponID = SingleObject<UserData>.instance.m_GetTaktLevel(0);
                    playerParameter._sexID = this.socialHelper.m_SocialUserData.sex;
                    playerParameter._bodyID = SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id < 1 ? 1 : SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id;
                    playerParameter._effect = true;
				    yield return base.StartCoroutine(SingleObject<PlayerCreater>.instance.Create(playerParameter));
					DebugManager.G_DebugLogTestIphone("playerCreate:");
					ModelObject = playerParameter._catch;
					ModelObject.layer = 17;
					ModelObject.transform.parent = ManagerModelPlayer;
					Transform[] allChildren = ModelObject.GetComponentsInChildren<Transform>();
					for (int i2 = 0; i2 < allChildren.Length; i2++)
					{
						Transform child = allChildren[i2];
						child.gameObject.layer = 17;
					}
					BattleQuestMonster QuestMonster = ModelObject.AddComponent<BattleQuestPlayer>();
					BM_Common.TaktEffectPlayer(playerParameter); 
					QuestMonster._Status = StatusProxy;
					QuestMonster._Trans.localPosition = Vector3.zero;
					SingleObject<BattleQuestManager>.instance._MineMonsters.Add(QuestMonster);
				}
				else if (StatusProxy.data.resource_id >= 1)
				{
					int version = 0;
					string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelMonster + StatusProxy.resource_name, ref version);
                    using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
					{
						yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.m_InitQuestModelFailure), null));
						if (www.error != null)
						{
							DebugManager.G_SetDebugError(www.error);
							this.m_InitQuestModelFailure(0, null, null);
							yield break;
						}
						AssetBundle assetBundle = www.assetBundle;
						ModelObject = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
						ModelObject.layer = 17;
						ModelObject.transform.parent = ManagerModelPlayer;
						Transform[] allChildren = ModelObject.GetComponentsInChildren<Transform>();
						for (int i2 = 0; i2 < allChildren.Length; i2++)
						{
							Transform child = allChildren[i2];
							child.gameObject.layer = 17;
						}
						DebugManager.G_DebugLogTestIphone("monster:" + ModelObject.name);
						BattleQuestMonster QuestMonster = ModelObject.AddComponent<BattleQuestMonster>();
						QuestMonster._Status = StatusProxy;
						QuestMonster._Trans.localPosition = Vector3.zero;
						SingleObject<BattleQuestManager>.instance._MineMonsters.Add(QuestMonster);
						assetBundle.Unload(false);
						assetBundle = null;
					}
				}
			}
		}
		SingleObject<BattleQuestManager>.instance._SorcialSwitch = false;
		yield break;
	}
	/// <summary>
	/// Collects distinct non-zero monster ids. Battle and raid floors contribute their formations
	/// and boss floors their boss lists, so ids 101, 101, 0 and 205 give [101, 205]. The ids are
	/// then mapped to resource names, keeping one entry per name and skipping resource_id 0, so
	/// monsters that share a model are downloaded once.
	/// </summary>
	private IEnumerator m_GetBattleQuestEnemyMonsters()
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		DebugManager.G_DebugLogTestIphone("ready:");
		List<int> monsterList = new List<int>();
		foreach (SocialQuestInfo.m_Floor info in this.userData.m_BattleQuestStartInfo.info.Values)
		{
            switch (info.floor_type)
            {
                case QuestManager.QUEST_TYPE.TYPE_BATTLE:
                case QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE:
                   foreach (SocialQuestInfo.m_Floor.m_EnemyFormation formation in info.quest_battle_monster_formation)
                    {
                        if (formation.monster_id != 0 && !monsterList.Contains(formation.monster_id))
                        {
                            monsterList.Add(formation.monster_id);
                        }
                    }
                    break;
                case QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE:
                   foreach (SocialQuestInfo.m_Floor.m_EnemyFormation formation in info.quest_battle_boss)
					{
						if (formation.monster_id != 0 && !monsterList.Contains(formation.monster_id))
						{
							monsterList.Add(formation.monster_id);
						}
					}
                    break;
			}
		}
		DebugManager.G_DebugLogTestIphone("key select monster:");
		Dictionary<string, ManagerStatusProxy> resourceList = new Dictionary<string, ManagerStatusProxy>();
		foreach (int monsterId in monsterList)
		{
			ManagerStatusProxy status = new ManagerStatusProxy();
			status.m_SetMasterData(monsterId, false);
			if (!resourceList.ContainsKey(status.resource_name) && status.data.resource_id > 0)
			{
				resourceList.Add(status.resource_name, status);
			}
		}
		DebugManager.G_DebugLogTestIphone("set select monster:");
		Transform ManagerModelEnemy = SingleObject<BattleQuestManager>.instance.transform.FindChild("ModelEnemy");
		int i = 0;
		// Old enemy models under ModelEnemy are destroyed before the new set is loaded.
		while (i < ManagerModelEnemy.childCount)
		{
			UnityEngine.Object.Destroy(ManagerModelEnemy.GetChild(i).gameObject);
			i++;
		}
		foreach (ManagerStatusProxy status in resourceList.Values)
		{
			int version = 0;
			string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelMonster + status.resource_name, ref version);
            using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
			{
				yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.m_InitQuestModelFailure), null));
				if (www.error != null)
				{
					DebugManager.G_SetDebugError(www.error);
					this.m_InitQuestModelFailure(0, null, null);
					yield break;
				}
				AssetBundle assetBundle = www.assetBundle;
				GameObject MonsterObject = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
				Transform[] allChildren = MonsterObject.GetComponentsInChildren<Transform>();
				for (int i2 = 0; i2 < allChildren.Length; i2++)
				{
					Transform child = allChildren[i2];
					child.gameObject.layer = 17;
				}
				// Enemy models get only layer 17, a name equal to their resource name and the
				// ModelEnemy parent. No battle component is attached here.
				MonsterObject.name = status.resource_name;
				MonsterObject.transform.parent = ManagerModelEnemy;
				DebugManager.G_DebugLogTestIphone("e_monster:" + MonsterObject.name);
				assetBundle.Unload(false);
				assetBundle = null;
			}
		}
		yield break;
	}
	/// <summary>
	/// Finds the area for the current quest id and forces map 1 when the quest id is below 1. It
	/// loads "MAP" plus the map id padded to three digits, so map 12 gives "MAP012". The stage is
	/// parented under BattleQuestFloor and passed with the area data to the floor's Initialize.
	/// </summary>
	public IEnumerator m_InitQuestStage()
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		MasterQuestData masterQuest = new MasterQuestData();
		if (null == this.userData)
		{
			this.userData = SingleObject<UserData>.instance;
		}
		MasterQuestData.s_Area areaData = masterQuest.m_GetAreaDataForQuestId(this.userData.m_BattleQuestStartInfo.quest_id);
        if (this.userData.m_BattleQuestStartInfo.quest_id < 1)
        {
            areaData.map_id = 1;
        }
		string resourceName = string.Format("MAP{0}", areaData.map_id.ToString().PadLeft(3, '0'));
		int version = 0;
		string resourcePath = this.m_GetPlatformResourceFormat(CacheManager.g_ModelStage + resourceName, ref version);
        using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
		{
			yield return base.StartCoroutine(this.socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(this.m_InitQuestModelFailure), null));
			if (www.error != null)
			{
				DebugManager.G_SetDebugError(www.error);
				this.m_InitQuestModelFailure(0, null, null);
				yield break;
			}
			BattleQuestManager battleQuestManager = SingleObject<BattleQuestManager>.instance;
			AssetBundle assetBundle = www.assetBundle;
			GameObject stage = (GameObject)UnityEngine.Object.Instantiate(assetBundle.mainAsset);
			stage.transform.parent = battleQuestManager.transform.Find("BattleQuestFloor");
			battleQuestManager._Floor.Initialize(stage.transform, areaData);
			assetBundle.Unload(false);
			assetBundle = null;
		}
		yield break;
	}
	/// <summary>
	/// Builds the relative bundle path for the running platform. iOS gives
	/// "ios/&lt;name&gt;.iPhone.unity3d", Android gives "android/&lt;name&gt;.Android.unity3d", and
	/// anything else gives "webplayer/&lt;name&gt;.unity3d". The version comes from VersionManager,
	/// looked up by the bare name without the folder or extension.
	/// </summary>
	public string m_GetPlatformResourceFormat(string _AssetBundle, ref int _version)
	{
		string CatchName = string.Empty;
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			CatchName = CatchName + "ios/" + _AssetBundle + ".iPhone.unity3d";
			break;
		case RuntimePlatform.Android:
			CatchName = CatchName + "android/" + _AssetBundle + ".Android.unity3d";
			break;
        default:
            CatchName = CatchName + "webplayer/" + _AssetBundle + ".unity3d";
            break;
		}
		VersionManager versionManager = new VersionManager();
		_version = versionManager.m_GetAssetBundleVersion(_AssetBundle);
		// Adds the version as a query and also returns it through the ref parameter. On Android,
		// "ui/item/item_icon" at version 3 gives
		// "android/ui/item/item_icon.Android.unity3d?version=3", and the caller passes 3 to
		// LoadFromCacheOrDownload.
		CatchName = CatchName + "?version=" + _version;
		return CatchName;
	}
}
