/// <summary>
/// シングルトンモノビヘイビア
/// </summary>
using UnityEngine;

/// <summary>
/// A lazy singleton: the first read of Instance searches the scene for a T and runs its one-time
/// Init, and later reads return the cached object.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviourWithInit where T : MonoBehaviourWithInit
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // インスタンスが生成されていないとき
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing");
                }
                else
                {
                    _instance.InitIfNeeded();
                }
            }

            // インスタンスを返す
            return _instance;
        }
    }

    // コードベースでインスタンスが生成された時
    protected override sealed void Awake()
    {
        // Reading Instance also triggers the lazy lookup; an object that is not the cached
        // instance only logs an error and is not removed.
        if (this != Instance)
        {
            Debug.LogError(typeof(T) + " is duplicated");
        }
    }
}
