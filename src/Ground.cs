using UnityEngine;

public class Ground : MonoBehaviour
{
    private float groundSpeed;

    private GameManagerSTAGE1 gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManagerSTAGE1").GetComponent<GameManagerSTAGE1>();
        groundSpeed = GameManagerSTAGE1.speedSTAGE1;
    }

    // Update is called once per frame
    void Update()
    {
        MoveGround();
        // Refreshed after moving, so the ground follows the shared speed one frame late.
        groundSpeed = GameManagerSTAGE1.speedSTAGE1;
    }

    private void MoveGround()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        Vector2 groundPos = new Vector2(transform.localPosition.x - groundSpeed, transform.localPosition.y);
        transform.localPosition = groundPos;

        // Two tiles 1600 apart. One passing -1600 jumps ahead by 3200 and keeps its overshoot,
        // e.g. -1610 becomes 1590.
        if (transform.localPosition.x <= -1600f)
        {
            Vector2 resetPos = new Vector2(transform.localPosition.x + 3200f, transform.localPosition.y);
            transform.localPosition = resetPos;
        }
    }
}
