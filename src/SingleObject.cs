/*
 * Singleton base for a component type T: the first read of instance finds an existing T in the
 * scene or creates a new GameObject carrying one.
 */
using UnityEngine;

public abstract class SingleObject<T> : MonoBehaviour where T : SingleObject<T>
{
    private static T _instance;
    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
                }
            }
            return _instance;
        }
    }

    public static bool isInstance()
    {
        return _instance != null;
    }

    public static void destroy()
    {
        if (isInstance())
        {
            // Destroys the whole host GameObject. Clearing the cached reference afterwards means
            // the next read of instance finds or creates a fresh one.
            Destroy(_instance.gameObject);
        }

        _instance = null;
    }
}
