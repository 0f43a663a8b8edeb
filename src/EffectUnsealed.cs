/*
 * Item effect that unseals the player and shows the left/right controls.
 */
using UnityEngine;

[CreateAssetMenu()]
//アイテム封印解除
public class EffectUnsealed : Effector
{
    string str = "← → : 左右移動";
    public override void Use(PlayerSTAGE1 player)
    {
        player.Unsealed();
        player.SendItemMessage(str);
    }
}
