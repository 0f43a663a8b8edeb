/*
 * Holds the player's persistent record: name, coin and yuri totals, mode, chosen item, BGM and
 * sprite, and the unlock lists. It lives on one object that survives scene loads. Scenes find it
 * by name and read or overwrite it, and Init replaces every field at once, keeping the given lists
 * by reference.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerInfo : SingletonMonoBehaviour<PlayerInfo>
{
    public string playerName;
    public int coin;
    public int yuri;
    public int gameMode;
    public bool itemCanBuy;
    public int itemNo;
    public int bgmNo;
    public int spriteNo;
    public List<int> unlockBGM = new List<int>();
    public List<int> unlockSprite = new List<int>();

    private void Awake()
    {
        // Only the first instance stays. A later copy goes with its GameObject, so a lookup by name
        // finds the kept one.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public void Init(string _name, int _coin, int _yuri, int _gameMode, bool _itemCanBuy, int _itemNo, int _bgmNo, int _spriteNo,
        List<int> _unlockBGM, List<int> _unlockSprite)
    {
        playerName = _name;
        coin = _coin;
        yuri = _yuri;
        gameMode = _gameMode;
        itemCanBuy = _itemCanBuy;
        itemNo = _itemNo;
        bgmNo = _bgmNo;
        spriteNo = _spriteNo;
        unlockBGM = _unlockBGM;
        unlockSprite = _unlockSprite;
    }
}
