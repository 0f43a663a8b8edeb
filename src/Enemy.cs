/*
 * Moves a hostile object left each frame by the stage's shared speed times a random per-object
 * factor, and destroys it once it passes a set x. The shared speed is read again from the
 * manager's static field after each move, so speed changes reach enemies already on screen one
 * frame later.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private float speed;
    private float speedCorrectionFactor;
    private float deletePointX = -1000.0f;

    public int point;

    private PlayerSTAGE1 player;
    private GameManagerSTAGE1 gm;

    void Awake()
    {
        //Player取得
        player = GameObject.Find("Player").GetComponent<PlayerSTAGE1>();
        gm = GameObject.Find("GameManagerSTAGE1").GetComponent<GameManagerSTAGE1>();

        speed = GameManagerSTAGE1.speedSTAGE1;
    }

    private void Start()
    {
        SetSpeedCorrecionFactor();
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        speed = GameManagerSTAGE1.speedSTAGE1;
    }
    private void SetSpeedCorrecionFactor()
    {
        int itemCount = gm.GetItemCount();
        float baseMinSpeed = 1.0f;
        float baseMaxSpeed = 3.0f;
        float minSpeed = baseMinSpeed + itemCount / 100.0f;
        // Collected items raise the minimum and lower the maximum; e.g. 30 items gives min 1 + 0.3
        // = 1.3 and max 3 - 1.5 + 0.1 = 1.6.
        float maxSpeed = baseMaxSpeed - Mathf.Min(2.0f, itemCount / 20.0f) + itemCount / 300.0f;
        speedCorrectionFactor = Random.Range(minSpeed, maxSpeed);
    }
    private void Move()
    {
        //Timescale 0だったら動かない
        if (Time.timeScale == 0)
        {
            return;
        }

        //左方向に直進
        Vector2 enemyPos = new Vector2(transform.localPosition.x - speed * speedCorrectionFactor, transform.localPosition.y);
        transform.localPosition = enemyPos;

        //画面外の場合は削除
        if (transform.localPosition.x <= deletePointX)
        {
            Destroy(gameObject);
        }
    }

    public void DeleteObject()
    {
        Destroy(gameObject);
    }
}
