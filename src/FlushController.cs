using UnityEngine;
using UnityEngine.UI;


public class FlushController : MonoBehaviour
{
    private Image img;
    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
        img.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        // Lerping by deltaTime fades the flash gradually. deltaTime is 0 at timeScale 0, so the
        // flash holds while time is frozen.
        img.color = Color.Lerp(img.color, Color.clear, Time.deltaTime);
    }

    public void DamageFlush()
    {
        // Half-transparent dark red, which Update fades back to clear.
        img.color = new Color(0.5f, 0.0f, 0.0f, 0.5f);
    }
}
