/*
 * Runs four endless coroutines that spawn coins, red coins, Yuri items and enemies as children of
 * this object at x = 1000. Update counts the children each frame and pauses all spawning once 7 or
 * more exist. Red coins, Yuri items and enemies also wait for the manager's static score to reach
 * 10000, 15000 and 1000.
 */
using UnityEngine;
using System.Collections;

public class SpawnerScript : MonoBehaviour {

      public GameObject[] items;

      float spawnPointX = 1000f;

      float deletePointX = -1000f;

      bool spawnFlag;

      int maxSpawn = 7;

      float timer;

	  GameManagerSTAGE1 gm;

    void Start () {
		gm = GameObject.Find ("GameManagerSTAGE1").GetComponent< GameManagerSTAGE1 > ();
		spawnFlag = true;
		timer = 0;
        StartCoroutine(SpawnCoin());
		StartCoroutine (SpawnRedCoin ());
		StartCoroutine(SpawnYuri());
		StartCoroutine (SpawnEnemy ());
	}
	
	void Update () {
		GetChildCount();
		timer += Time.deltaTime;
		timer %= 100;
	}

    IEnumerator SpawnCoin()
    {
		
		while (true)
        {
            // 7 of every 10 rolls spawn a coin, at a y from -200 to 99.
            if (Random.Range(0, 10) >= 3 && spawnFlag == true)
            {
                int coinPoint = Random.Range(-200, 100);

                GameObject coin = Instantiate(items[0], new Vector2(spawnPointX, coinPoint), Quaternion.identity);
                coin.transform.SetParent(gameObject.transform, false);
            }

            yield return new WaitForSeconds(0.67f);
        }
    }

	IEnumerator SpawnRedCoin()
	{

		while (true)
		{
			// Half the rolls spawn, at a y from -60 to 129 after the +10.
			if (Random.Range(0, 100) >= 50 && spawnFlag == true && GameManagerSTAGE1.score >= 10000 )
			{
				int redCoinPoint = Random.Range(-70, 120) + 10;

				GameObject redCoin = Instantiate(items[1], new Vector2(spawnPointX, redCoinPoint), Quaternion.identity);
				redCoin.transform.SetParent(gameObject.transform, false);
			}

			yield return new WaitForSeconds(1.43f);
		}
	}

	IEnumerator SpawnYuri()
	{
		while (true)
		{
			// 300 of every 1000 rolls spawn; the wait scales with specialYuriValue, which YuriBook
			// lowers.
			if (Random.Range(0, 1000) >= 700 && spawnFlag == true && GameManagerSTAGE1.score >= 15000 )
			{
				GameObject Yuri = Instantiate(items[2], new Vector2(spawnPointX, -260f), Quaternion.identity);
				Yuri.transform.SetParent(gameObject.transform, false);
			}

			yield return new WaitForSeconds(8.8f * gm.specialYuriValue);
		}
	}

	IEnumerator SpawnEnemy()
	{
		while (true)
		{
			// There is no random roll: an enemy appears on every pass, with a random wait of 1 to
			// 5 seconds between passes.
			if (spawnFlag == true && GameManagerSTAGE1.score >= 1000  )
			{			
				int x = Random.Range(-250, 100);

				GameObject obj = Instantiate(items[3], new Vector2(spawnPointX, x + 10), Quaternion.identity);
				obj.transform.SetParent(gameObject.transform, false);
			}
			var s = UnityEngine.Random.Range ( 1f, 5f );
			yield return new WaitForSeconds(s);
		}
	}

	void GetChildCount()
	{
		if (transform.childCount >= maxSpawn)
		{
		    spawnFlag = false;
		} else
		{
		    spawnFlag = true;		    
		}
	}
}
