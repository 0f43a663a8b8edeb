/*
 * Scrolls a pickup left each frame by the stage's shared speed while time runs, and destroys it
 * once it passes a set x. The speed is read again from the manager's static field after each move,
 * so it follows the eased stage speed one frame behind.
 */
using UnityEngine;

public class MoveItems : MonoBehaviour
{
    private float speed;
    private float deletePointX = -1000.0f;

    public int point;

    private PlayerSTAGE1 player;
    private GameManagerSTAGE1 gm;

    // Start is called before the first frame update
    void Start()
    {
        //Player取得
        player = GameObject.Find("Player").GetComponent<PlayerSTAGE1>();
        gm = GameObject.Find("GameManagerSTAGE1").GetComponent<GameManagerSTAGE1>();

        speed = GameManagerSTAGE1.speedSTAGE1;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        speed = GameManagerSTAGE1.speedSTAGE1;
    }

    private void Move()
    {
        //Timescale 0だったら動かない
        if (Time.timeScale == 0)
        {
            return;
        }

        //左方向に直進
        Vector2 itemPos = new Vector2(transform.localPosition.x - speed, transform.localPosition.y);
        transform.localPosition = itemPos;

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
