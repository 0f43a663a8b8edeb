/*
 * Item effect that equips a shield and shows a message describing it.
 */
using UnityEngine;

[CreateAssetMenu()]
//盾形成
public class EffectorShield : Effector
{
    string str = "パリピから5回守ってくれる";
    [SerializeField] float volume;

    public override void Use(PlayerSTAGE1 player)
    {
        player.EquipShield();
        player.SendItemMessage(str);
    }
}
