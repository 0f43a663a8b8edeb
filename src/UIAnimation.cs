/*
 * Base for UI tweens whose Show and Hide return the tween's duration.
 */
using DG.Tweening;
using UnityEngine;

public abstract class UIAnimation : MonoBehaviour
{
    public Ease inEase;
    public Ease outEase;

    public float during = 0.2f;

    public abstract float Show();
    public abstract float Hide();
}
