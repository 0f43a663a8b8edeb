/*
 * Item effect that heals the player by the serialized volume.
 */
using UnityEngine;

[CreateAssetMenu()]
public class EffectorCure : Effector
{
    [SerializeField] int volume;

    public override void Use(PlayerSTAGE1 player)
    {
        player.Cure(volume);
    }

}
