using UnityEngine;

/// <summary>
/// ゲームオーバーのパネル。GameManagerSTAGE1が表示を切り替えるだけ
/// </summary>
public class Window : MonoBehaviour
{
}
