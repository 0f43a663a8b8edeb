/*
 * Item effect for the yuri book: calls YuriBook and shows its instructions.
 */
using UnityEngine;

[CreateAssetMenu()]
//ユリの本
public class EffectorYuri : Effector
{
    string str = "← → : 左右移動\n盾はパリピから5回守ってくれる";
    public override void Use(PlayerSTAGE1 player)
    {
        player.YuriBook();
        player.SendItemMessage(str);
    }
}
