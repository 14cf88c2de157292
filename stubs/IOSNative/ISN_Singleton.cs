// Stand-in for the iOS Native plugin's ISN_Singleton<T>: one plugin component per type, made on first use.
using UnityEngine;

public static class ISN_Singleton<T> where T : MonoBehaviour
{
    private static T _instance;

    /// <summary>
    /// The component on a GameObject named after T; made again if the old one was destroyed.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }
}
