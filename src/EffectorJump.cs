/*
 * Item effect that raises the player's jump force by volume.
 */
using UnityEngine;

[CreateAssetMenu()]
//ジャンプ力を上げる
public class EffectorJump : Effector
{
    [SerializeField] int volume;

    public override void Use(PlayerSTAGE1 player)
    {
        player.AddJumpForce(volume);
    }
}
