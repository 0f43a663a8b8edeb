/*
 * Gives a component a one-time Init hook, which InitIfNeeded runs at most once per instance, plus
 * an Awake that subclasses can override.
 */
using UnityEngine;

public class MonoBehaviourWithInit : MonoBehaviour
{
    bool _isInitialized;

    public void InitIfNeeded()
    {
        if (_isInitialized) return;
        Init();
        _isInitialized = true;
    }

    // 初回に呼ばれる
    protected virtual void Init() { }
    // コードベースでインスタンスが生成された時
    protected virtual void Awake() { }
}
