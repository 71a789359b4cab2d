using UnityEngine;

/// <summary>
/// For push notification registration: sends the registration id to the server.
/// Must be attached to a scene object.
/// </summary>
[System.Serializable]
public class GCMEventListener : MonoBehaviour
{
    private SocialHelper socialHelper;

    void Awake()
    {
        // Keeps the listener alive across scene loads so registration callbacks still reach it.
        DontDestroyOnLoad(gameObject);
        socialHelper = SingleObject<SocialHelper>.instance;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// The upload coroutine runs on this object and is kept across scene loads by
    /// DontDestroyOnLoad.
    /// </summary>
    void OnRegistered(string _registrationId)
    {
        // Called when push notification ID is registered with Google.
        DebugManager.G_SetDebugLog("PushNotification regId: " + _registrationId);

        // Send to the server
        StartCoroutine(socialHelper.m_SendPushNotificationRegistrationId(_registrationId));
    }

    void OnUnregistered(string _registrationId)
    {
        // Called when registration revoked.
    }

    void OnUnregisteredFailed()
    {
    }
    
}
