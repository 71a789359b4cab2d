// Stand-in for the Unity engine (UnityEngine): input (inert), GUI, layers, enums, attributes, Android Java bridge (no-op).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    // No touch screen or keyboard is attached; the mouse is pressed by the start (Press), a click at the screen's origin.
    public static class Input
    {
        static int s_PressFrame = -1;

        /// <summary>
        /// Position and touch count are fixed at zero, unlike Unity, which reads the attached
        /// devices.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }

        // Holds the left button down for the next frame; it is up again the frame after.
        public static void Press()
        {
            s_PressFrame = Time.frameCount + 1;
        }

        internal static void ResetState()
        {
            s_PressFrame = -1;
        }

        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && Time.frameCount == s_PressFrame;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Time.frameCount == s_PressFrame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && Time.frameCount == s_PressFrame + 1;
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static void ResetInputAxes()
        {
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the text when this is called from OnGUI.
        /// </summary>
        public static void Label(Rect position, string text)
        {
        }
    }

    // Built-in layers keep their numbers; user layers get the free numbers from 8 up in the order first asked for.
    public static class LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();

        internal static void ResetState()
        {
            s_Layers.Clear();
            s_Layers["Default"] = 0;
            s_Layers["TransparentFX"] = 1;
            s_Layers["Ignore Raycast"] = 2;
            s_Layers["Water"] = 4;
            s_Layers["UI"] = 5;
        }

        static LayerMask()
        {
            ResetState();
        }

        /// <summary>
        /// A name not yet known gets the next free number, unlike Unity, which returns -1 for a
        /// layer the project does not define. The first new name gets 8 (8 + 5 - 5), the next 9,
        /// and only past 31 is -1 returned.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!s_Layers.TryGetValue(layerName, out layer))
            {
                layer = 8 + s_Layers.Count - 5;
                if (layer > 31)
                {
                    return -1;
                }
                s_Layers[layerName] = layer;
            }
            return layer;
        }
    }

    [Flags]
    public enum HideFlags
    {
        DontSave = 4,
        HideAndDontSave = 13,
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public delegate void AndroidJavaRunnable();

    // There is no Java VM: calls do nothing and return defaults.
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Placeholder
    {
    }
}
