/*
 * Moves a projectile right by a fixed step each frame while time runs and removes it once it
 * passes a set x. On touching an object tagged Enemy it destroys both, adds tension to the player
 * and plays a sound. Player and manager are found by object name in Start, so objects with those
 * names must exist in the scene.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// The step is per frame and not scaled by deltaTime, so speed on screen follows the frame
    /// rate.
    /// </summary>
    private float speed = 30.0f;
    private float deletePointX = 900.0f;

    public int point;

    private PlayerSTAGE1 player;
    private GameManagerSTAGE1 gm;

    // Start is called before the first frame update
    void Start()
    {
        //Player取得
        player = GameObject.Find("Player").GetComponent<PlayerSTAGE1>();
        gm = GameObject.Find("GameManagerSTAGE1").GetComponent<GameManagerSTAGE1>();
    }

    // Update is called once per frame
    void Update()
    {
        Move();
    }

    private void Move()
    {
        //Timescale 0だったら動かない
        if (Time.timeScale == 0)
        {
            return;
        }

        //右方向に直進
        Vector2 bulletPos = new Vector2(transform.localPosition.x + speed, transform.localPosition.y);
        transform.localPosition = bulletPos;

        //画面外の場合は削除
        if(transform.localPosition.x >= deletePointX)
        {
            Destroy(gameObject);
        }
    }

    public void DeleteObject()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Enemy")
        {
            Destroy(col.gameObject);
            Destroy(gameObject);
            player.Add_Tension(10);//tensionゲージ加算
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SCREAM");
        }
    }
}
