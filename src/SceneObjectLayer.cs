/*
 * Keeps this layer object alive across scene loads and caches the user and social singletons.
 */
using System;
using UnityEngine;

[Serializable]
public class SceneObjectLayer : SceneBase
{
    UserData userData;
    SocialHelper socialHelper;

    void Awake ()
    {
        DontDestroyOnLoad(gameObject);
        userData = UserData.instance;
        socialHelper = SocialHelper.instance;
    }
}
