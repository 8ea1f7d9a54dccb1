/*
 * Gives each MonoBehaviour type T one shared access point: Instance searches the scene for an
 * object of type T on first use and caches it in a static field kept separately per T. It logs a
 * warning if none is found, and OnDestroy clears the cache.
 */
using UnityEngine;

/// <summary>
/// シングルトンクラス
/// </summary>
/// <typeparam name="T">派生先のクラス</typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance = null;

    public static T Instance
    {
        //ゲッター
        get
        {
            //インスタンスが無ければここで決める
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogWarning(typeof(T) + "is nothing.");
                }
            }
            //インスタンスを返す
            return instance;
        }
    }
    /// <summary>
    /// Reads only the cached field without searching, so this stays false until Instance has been
    /// read once, even when an object of type T exists.
    /// </summary>
    public static bool IsAlive
    {
        get
        {
            if (instance == null)
            {
                return false;
            }
            return true;
        }
    }

    void OnDestroy()
    {
        //自分が破棄される時にインスタンスもnullで破棄しとく
        if (this == instance)
        {
            // The guard above means destroying some other object of type T leaves the cached
            // instance in place.
            instance = null;
        }
    }
}
