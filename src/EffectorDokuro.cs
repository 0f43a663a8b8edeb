/*
 * Item effect that adds 300 jump force, heals 100 and scales the player to 1.5 in x and y.
 */
using UnityEngine;

[CreateAssetMenu()]
public class EffectorDokuro : Effector
{
    int volume_j = 300;
    int volume_c = 100;
    float volume_s = 1.5f;
    public override void Use(PlayerSTAGE1 player)
    {
        player.AddJumpForce(volume_j);
        player.Cure(volume_c);
        player.gameObject.transform.localScale = new Vector3(volume_s, volume_s, 1);
        
    }
}
