/*
 * Counts a UI number up from the yuri total before the run to the current total over one second.
 * SlideToNumber sets a per-second rate from the gap and the duration, then restarts a coroutine
 * that adds rate times deltaTime each frame. The coroutine stops once the value reaches the
 * target, snaps to it and fires OnComplete once. SetNumber shows a value directly and cancels any
 * running slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Text))]
public class SlideNumberEffectControllerYuri : MonoBehaviour
{
    private Text text;
    private float speed;
    [SerializeField]
    private float number;
    [SerializeField]
    private float targetNumber;

    private Coroutine playCoroutine;
    public System.Action OnComplete;
    void Awake()
    {
        text = GetComponent<Text>();

    }
    void Start()
    {
        number = GameManagerSTAGE1.oldYuri;
        PlayerInfo myPlayerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        targetNumber = myPlayerInfo.yuri;
        SlideToNumber((int)number, (int)targetNumber, 1);
    }

    public void SetNumber(int n)
    {
        number = n;
        text.text = ((int)number).ToString();
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
            playCoroutine = null;
        }
    }

    public void SlideToNumber(int from_number, int to_number, float duration)
    {
        SetNumber(from_number);
        SlideToNumber(to_number, duration);
    }

    public void SlideToNumber(int to_number, float duration)
    {
        targetNumber = to_number;
        // E.g. 120 to 150 over 1 second gives 30 per second, about 0.5 per frame at 60 fps.
        speed = (targetNumber - number) / duration;
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
        }
        playCoroutine = StartCoroutine("slideTo");
    }

    IEnumerator slideTo()
    {
        while (true)
        {
            float delta = speed * Time.deltaTime;
            float newNumber = number + delta;
            text.text = ((int)newNumber).ToString();
            number = newNumber;

            // Multiplying by the rate's sign lets one test work when counting both up and down: it
            // ends once the value reaches or passes the target.
            if (Mathf.Sign(speed) * (targetNumber - number) <= 0f)
            {
                break;
            }

            yield return null;
        }

        playCoroutine = null;
        number = targetNumber;
        text.text = ((int)number).ToString();
        if (OnComplete != null)
        {
            OnComplete();
            // Cleared after firing, so a handler runs for one completed slide only.
            OnComplete = null;
        }
    }
}
