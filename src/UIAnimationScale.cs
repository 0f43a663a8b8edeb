/*
 * Tweens the scale from startScale up to the transform's original scale on Show and back on Hide;
 * the first call snaps it to startScale.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimationScale : UIAnimation
{

    public Vector3 startScale;

    bool isCashed;

    Vector3 defaultScale;

    public override float Show()
    {
        Init();

        transform.DOScale(defaultScale, during).SetEase(inEase);

        return during;
    }

    public override float Hide()
    {
        Init();

        transform.DOScale(startScale, during).SetEase(outEase);

        return during;
    }

    void Init()
    {
        if (!isCashed)
        {
            // The original scale must be read before it is overwritten.
            defaultScale = transform.localScale;
            transform.localScale = startScale;

            isCashed = true;
        }
    }
}
