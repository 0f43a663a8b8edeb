/*
 * Item effect that sets the player's x and y scale to volume, keeping z at 1.
 */
using UnityEngine;

[CreateAssetMenu()]
//プレイヤーの大きさが変更する
public class EffectorScale : Effector
{
    [SerializeField] float volume;
    public override void Use(PlayerSTAGE1 player)
    {
        player.gameObject.transform.localScale = new Vector3(volume,volume,1);
    }
}
