/*
 * Fades the Image between clear and its original color with DOTween, returning during so callers
 * can wait for the fade to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAnimationImage : UIAnimation {

    bool isCashed;

    Image image;
    Color color;
    Color defaultColor;

    public override float Show()
    {
        Init();

        image.DOColor(defaultColor, during).SetEase(inEase);

        return during;
    }

    public override float Hide()
    {
        Init();

        image.DOColor(color, during).SetEase(outEase);

        return during;
    }

    void Init()
    {
        // The first Show or Hide records the original color as the shown state and starts the
        // image out clear.
        if (!isCashed)
        {
            image = GetComponent<Image>();

            defaultColor = image.color;
            color = Color.clear;
            image.color = color;

            isCashed = true;
        }
    }
}
