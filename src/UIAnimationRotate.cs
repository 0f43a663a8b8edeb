/*
 * Turns the transform by rotate, relative to its current angle, on Show and back on Hide. The
 * first call starts it offset by -rotate so that Show lands on the original angle.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimationRotate : UIAnimation {

    [Header("Debug")]
    public Vector3 rotate;

    bool isCashed;

    Quaternion rotation;
    Quaternion defaultRotation;


    public override float Show()
    {
        Init();

        // Relative tweens stack, so Show and Hide must alternate; two Shows in a row turn it
        // twice.
        transform.DOLocalRotate(rotate, during).SetRelative().SetEase(outEase);

        return during;
    }

    public override float Hide()
    {
        Init();

        transform.DOLocalRotate(-rotate, during).SetRelative().SetEase(inEase);

        return during;
    }

    void Init()
    {
        if (!isCashed)
        {
            defaultRotation = transform.localRotation;
            rotation = defaultRotation * Quaternion.Euler(-rotate);

            transform.localRotation = rotation;

            isCashed = true;
        }
    }
}
