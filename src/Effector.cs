/*
 * Base item-effect asset; each subclass applies its effect in Use.
 */
using UnityEngine;

[System.Serializable]
public abstract class Effector : ScriptableObject
{
    public abstract void Use(PlayerSTAGE1 player);
}
