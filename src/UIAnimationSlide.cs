/*
 * Slides the element in from off-screen. The first call moves it by the screen size times
 * direction, Show tweens back to the original position, and Hide moves it out again.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimationSlide : UIAnimation {

    [Header("Debug")]
    public Vector2 direction;

    Vector2 screenSize;

    bool isCashed;

    Vector3 position;
    Vector3 defaultPosition;

    public override float Show()
    {
        Init();

        transform.DOLocalMove(defaultPosition, during).SetEase(inEase).OnComplete(() =>
        {
        });

        return during;
    }

    public override float Hide()
    {
        Init();

        transform.DOLocalMove(position, during).SetEase(outEase);

        return during;
    }

    void Init()
    {
        if (!isCashed)
        {
            screenSize = new Vector2(Screen.width, Screen.height);

            defaultPosition = transform.localPosition;
            // Direction scales the screen size per axis; for example, (1, 0) on a 1920-wide screen
            // starts the element 1920 units to the right.
            position = defaultPosition + (Vector3)(screenSize * direction);
            transform.localPosition = position;

            isCashed = true;
        }
    }
}
