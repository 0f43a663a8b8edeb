/*
 * Item effect that equips the gun and shows its shooting instructions.
 */
using UnityEngine;

[CreateAssetMenu()]
public class EffectorGun : Effector
{
    string str = "x : SHOOT \n※ Scoreを50000消費する";
    [SerializeField] float volume;
    
    public override void Use(PlayerSTAGE1 player)
    {
        player.EquipGun();
        player.SendItemMessage(str);
    }
}
