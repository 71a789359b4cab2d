/*
 * Builds a player character in a coroutine. Create takes a PlayerCreateParameter and loads the
 * body either from bundled Resources, together with the weapons, or from a versioned asset bundle
 * on the server. It then mounts the weapons, sets the layer on the mount points and swaps the
 * shader on every material. Results come back through the same parameter object: _catch holds the
 * finished body, or _error is set when a local load fails. Callers must run Create with
 * StartCoroutine and read the parameter after it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class PlayerCreater : SingleObject<PlayerCreater>
{
    /// <summary>
    /// Carries the requested IDs in and the result out; a weapon ID with no matching asset leaves
    /// that hand empty.
    /// </summary>
    public class PlayerCreateParameter
    {
        public bool _effect = false;
        public GameObject _catch = null;
        public bool _error = false;

        public int _faceID = 1;
        public string _hearName = "A";
        public int _bodyID = 2;
        public int _sexID = 2;
        public int _rWeaponID = 1;
        public int _lWeaponID = -1;
    }

    private const string c_LocalEditorPath = "3d/player";
    private const string c_LocalResoucesPath = "Prefab/Battle/Player";
    private const string c_ServerPlayerResouces = "model/player/";
    private static Dictionary<string, int> rx;

    public IEnumerator Create(PlayerCreateParameter param)
    {
        // Clamped so that a zero or negative body ID takes the local path as body 1.
        if(param._bodyID < 1)
        {
            param._bodyID = 1;
        }

        GameObject body = null;
        GameObject face = null;
        GameObject rweapon = null;
        GameObject lweapon = null;

        CacheManager cacheManager = SingleObject<CacheManager>.instance;
        SocialHelper socialHelper = SingleObject<SocialHelper>.instance;

        // 로컬 리소스에서 불러옴
        if (param._bodyID < 2)
        {
            // Body 1 with sex 2 formats as /CHR001/model/CHR001_02, because D3 and D2 zero-pad the
            // IDs.
            string bodyPath = string.Format("/CHR{0:D3}/model/CHR{0:D3}_{1:D2}", param._bodyID, param._sexID);
            string rweaponPath = string.Format("/weapon/weapon{0:D3}/model/weapon{0:D3}_03", param._rWeaponID);
            string lweaponPath = string.Format("/weapon/weapon{0:D3}/model/weapon{0:D3}_03", param._lWeaponID);

            Object bodyObj = Resources.Load(c_LocalResoucesPath + bodyPath, typeof(GameObject));

            DebugManager.G_SetDebugLog(bodyPath);
            if (bodyObj) DebugManager.G_SetDebugLog(bodyObj.name);

            Object rwepObj = Resources.Load(c_LocalResoucesPath + rweaponPath, typeof(GameObject));
            Object lwepObj = Resources.Load(c_LocalResoucesPath + lweaponPath, typeof(GameObject));

            if (bodyObj) body = Object.Instantiate(bodyObj, Vector3.up * 100f, Quaternion.identity) as GameObject;
            if (rwepObj) rweapon = Object.Instantiate(rwepObj, Vector3.up * 100f, Quaternion.identity) as GameObject;
            if (lwepObj) lweapon = Object.Instantiate(lwepObj, Vector3.up *100f, Quaternion.identity) as GameObject;

            // 로딩에서 예외사항 발생시 에러보여준다.
            if (body == null)
            {
                // Any weapons already instantiated are destroyed, so a failed load leaves nothing
                // behind in the scene.
                if (body != null) Object.Destroy(body.gameObject);
                if (rweapon != null) Object.Destroy(rweapon.gameObject);
                if (lweapon != null) Object.Destroy(lweapon.gameObject);

                // Only this local failure sets _error, and _catch stays null.
                param._error = true;
                yield break;
            }
        }
        // 서버에 요청해서 불러온다
        else
        {
            DebugManager.G_SetDebugError("-------------------------------------------------------------------------");
            DebugManager.G_SetDebugError("Create");
            DebugManager.G_SetDebugError("-------------------------------------------------------------------------");
            while(!Caching.ready) yield return null;

            // The server path loads only the body, so no weapons get mounted here; body 3 with sex
            // 2 asks for CHR003_02.
            string bodyPath = string.Format("CHR{0:D3}_{1:D2}", param._bodyID, param._sexID);

            int version = 0;
            // Returns the platform-specific bundle path and writes through ref the version that
            // LoadFromCacheOrDownload then uses to choose between cached and fresh data.
            string resourcePath = cacheManager.m_GetPlatformResourceFormat(c_ServerPlayerResouces +bodyPath, ref version);


            socialHelper.SetLoading(true);
            using (WWW www = WWW.LoadFromCacheOrDownload(CacheManager.g_ResourceRoot + resourcePath, version))
            {
                yield return StartCoroutine(socialHelper.m_CheckServerTimeout(www, new ResponseTimeOutHandler(socialHelper.m_SetErrorWindow)));
                socialHelper.SetLoading(false);

                // On a failed download the error window shows 404 and the coroutine stops without
                // setting _error or _catch.
                if (www.error != null)
                {
                    DebugManager.G_SetDebugError(www.error);
                    socialHelper.m_SetErrorWindow(404);
                    yield break;
                }
                AssetBundle assetBundle = www.assetBundle;

                body = (GameObject)Instantiate(assetBundle.mainAsset);

                // Waits one frame after instantiating; Unload(false) then frees the bundle and
                // keeps the body that was created.
                yield return null;

                // cache stream close
                assetBundle.Unload(false);
                assetBundle = null;
            }
        }

        // The result includes the body's own transform, and every node named Lwep or Rwep becomes
        // a mount point.
        Transform[] childs = body.GetComponentsInChildren<Transform>();

        Transform lwepTrans = lweapon == null ? null : lweapon.transform;
        Transform rwepTrans = rweapon == null ? null : rweapon.transform;

        int useLayer = LayerMask.NameToLayer("3d");

        foreach (Transform bodyChild in childs)
        {
            Transform selectTrans = null;

            switch (bodyChild.name)
            {
                case "Lwep":
                    selectTrans = lwepTrans;
                    break;
                case "Rwep":
                    selectTrans = rwepTrans;
                    break;
            }

            if (selectTrans == null) continue;

            // The weapon snaps to the mount's origin and rotation, and only the mount nodes move
            // to the 3d layer.
            selectTrans.parent = bodyChild;
            selectTrans.localPosition = Vector3.zero;
            selectTrans.localRotation = Quaternion.identity;

            bodyChild.gameObject.layer = useLayer;
        }

        Shader diffuseMap = Shader.Find("Transparent/Diffuse Map");

        foreach (Renderer render in body.GetComponentsInChildren<Renderer>())
        {
            // The edited array is written back to the renderer so that every slot uses the Diffuse
            // Map shader.
            Material[] mats = render.materials;
            for (int i = 0; i < mats.Length; ++i)
            {
                mats[i].shader = diffuseMap;
            }
            render.materials = mats;
        }
        // Set last, so a caller that sees a non-null _catch knows mounting and shader setup are
        // done.
        param._catch = body;
    }

    void OnDestroy()
    {

    }
}
