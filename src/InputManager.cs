/*
 * Drives name entry: on Start it clears and focuses its InputField, and InputLogger sends the
 * typed text to ConfigManager.ChangeName, logs it, then clears and refocuses the field for the
 * next entry.
 */
using UnityEngine;
using UnityEngine.UI;

//インプットフィールドを見てプレイヤーの名前の変更を行う
public class InputManager : MonoBehaviour
{
    InputField inputField;
    ConfigManager cg;
    // Start is called before the first frame update
    void Start()
    {
        cg = GameObject.Find("ConfigManager").GetComponent<ConfigManager>();
        inputField = this.GetComponent<InputField>();
        InitInputField();
    }

    //入力された文字をコンソールに表示
    public void InputLogger()
    {
        string logger = inputField.text;
        cg.ChangeName(logger);
        Debug.Log(logger);
        InitInputField();
    }
    //部分の初期化
    public void InitInputField()
    {
        inputField.text = "";
        inputField.ActivateInputField();
    }
}
