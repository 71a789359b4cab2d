/*
 * Empty class with no members, so it holds no iOS push logic.
 */
using UnityEngine;

public class PushNotificationiOS
{

}
