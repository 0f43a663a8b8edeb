/*
 * Runs the player character in stage 1. Each frame, Update reads the arrow keys, works out a state
 * string from the ground flag and vertical speed, and then applies jump and run movement and
 * clamps the position. It also fires if a gun is equipped and starts the triple-ice bonus once
 * tension reaches 100. Trigger contacts with enemies, special items and items change HP, shield,
 * tension and score through the GameManagerSTAGE1 that Start finds by name. During the 10-second
 * bonus, which DeSpawnIce ends, item scores are tripled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSTAGE1 : MonoBehaviour
{

    //joyが対応していないので、キーボードで動かす。

    public float jumpForce;
    /// <summary>
    /// Vertical speed above which ChangeState treats the body as airborne.
    /// </summary>
    public float jumpThreshold;
    public float runForce;
    public float runSpeed;
    /// <summary>
    /// Horizontal speed below which Move pushes with force; at or above it, the transform is
    /// shifted at runSpeed instead.
    /// </summary>
    public float runThreshold;

    public bool isGround;

    /// <summary>
    /// Horizontal input: 1 for right, -1 for left, 0 for none; GetInputKey rewrites it every frame.
    /// </summary>
    public int key;

    public string state;
    string prevState;

    float HP;

    int score;

    /// <summary>
    /// Multiplies both run force and run speed; nothing here changes it from 1.
    /// </summary>
    float stateEffect = 1f;

    private bool canShield;

    private bool canGun;

    private float tension;

    public GameObject equipment;

    public Sprite[] equipSprites;

    /// <summary>
    /// Enemy hits the shield can absorb; Start sets it to 5, and DeEquip runs when it reaches 0.
    /// </summary>
    public int shieldHP;

    public GameObject bulletPrefab;
    public Transform bulletSpawnPoint;

    /// <summary>
    /// Horizontal limits for localPosition.x, enforced at the end of Move.
    /// </summary>
    float maxPosX = 770f;
    float minPosX = -770f;

    public Image playerImage;

    Rigidbody2D rb2;

    GameManagerSTAGE1 gm;
    FlushController fc;

    /// <summary>
    /// ThreeIceFlag marks the bonus as active (item scores triple); spawnIceFlag lets SpawnIce run
    /// only once per activation.
    /// </summary>
    bool ThreeIceFlag;
    bool spawnIceFlag;
    public GameObject icePrefab;
    GameObject iceObj;
    public Transform iceSpawnPoint;

    public GameObject scoreFlush;

    bool isGameOver;

    AudioSource myAudioSource;

    /// <summary>
    /// Needs objects named GameManagerSTAGE1 and ImageDamage in the scene, and reads gm.playerInfo
    /// for the sprite.
    /// </summary>
    void Start ()
    {
        isGround = true;
		key = 0;
		rb2 = GetComponent<Rigidbody2D> ();
		HP = 100f;
		score = 0;
		canShield = canGun = false;
        tension = 0f;
		gm = GameObject.Find ("GameManagerSTAGE1").GetComponent<GameManagerSTAGE1> ();
		fc = GameObject.Find ("ImageDamage").GetComponent<FlushController> ();
        myAudioSource = GetComponent<AudioSource>();

		playerImage.sprite = SpriteMasterData.GetValue (gm.playerInfo.spriteNo).sprite;

		shieldHP = 5;
		ThreeIceFlag = false;
		spawnIceFlag = true;

		scoreFlush.GetComponent<Text> ().text = "";
    }

    void Update ()
    {
		// Latches the bonus at full tension; SpawnIce resets tension to 0, but the flag stays on
		// until DeSpawnIce clears it.
		if (!ThreeIceFlag && tension >= 100f) {
			ThreeIceFlag = true;
		}

		// Input is read before ChangeState and Move so that both use this frame's key.
		GetInputKey ();
		ChangeState ();
        Move ();

		if( canGun ){
			ShootBullet (Input.GetKeyDown (KeyCode.X));
		}

		isGameOver = HP <= 0f;

		// spawnIceFlag is cleared first so the ice is created once, even though ThreeIceFlag stays
		// true for 10 seconds.
		if (ThreeIceFlag && spawnIceFlag) {
			spawnIceFlag = false;
			SpawnIce ();
		}

    }
    void GetInputKey()
    {
        key = 0; //0 = unselect

        // Left is checked last, so holding both arrows gives -1.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            key = 1;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            key = -1;
        }
    }

    void ChangeState()
    {
        // Leaving the ground is detected from speed alone; only a Ground collision sets isGround
        // back to true.
        if(Mathf.Abs(rb2.velocity.y) > jumpThreshold)
        {
            isGround = false;
        }

        switch (isGround)
        {
            case true:
                state = key != 0 ? "RUN" : "IDLE";
                break;
            case false:
                // At exactly zero vertical speed in the air, such as at the top of a jump, the
                // previous state is kept.
                state = rb2.velocity.y > 0 ? "JUMP" : rb2.velocity.y < 0 ? "FALL" : state;
                break;
        }
    }

    void Move()
    {
        // While the game is paused with timeScale 0, all movement and clamping are skipped.
        if (Time.timeScale == 0) return;

        //Jump
        if (isGround)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
				SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("UEI");
                rb2.AddForce(transform.up * jumpForce);
				// Cleared at once so a second Space press cannot add force before the velocity
				// crosses jumpThreshold.
				isGround = false;
            }
        }

        //run
        if (Mathf.Abs(rb2.velocity.x) < runThreshold)
        {
            rb2.AddForce ( transform.right * key * runForce * stateEffect);
        }
        else
        {
            // The position moves directly by runSpeed per second, scaled by frame time.
            transform.localPosition += new Vector3(runSpeed * Time.deltaTime * key * stateEffect, 0, 0);
        }

        //position
        if (transform.localPosition.x <= minPosX)
        {
            transform.localPosition = new Vector3(minPosX, transform.localPosition.y, transform.localPosition.z);
        }
        else if (transform.localPosition.x >= maxPosX)
        {
            transform.localPosition = new Vector3(maxPosX, transform.localPosition.y, transform.localPosition.z);
        }
		// -322 acts as a floor the player cannot go below.
		if (transform.localPosition.y <= -322f) {
			transform.localPosition = new Vector3 (transform.localPosition.x, -322f, transform.localPosition.z);
		}
    }

    //以下、ゲッターおよびセッター
    public bool IsGameOver()
    {
        return isGameOver;
    }

    public float GetHP()
    {
        return HP;
    }

    public float GetTension()
    {
        return tension;
    }

    /// <summary>
    /// Caps HP at 100; for example, HP 90 plus 20 gives 100.
    /// </summary>
    public void Cure(int point)
    {
        HP += point;
        
        if(HP >= 100f)
        {
            HP = 100f;
        }
    }

    public void AddJumpForce(int adder)
    {
        jumpForce += adder;
    }


    public void Unsealed()
    {
        rb2.constraints = RigidbodyConstraints2D.None;//行動制限解除
    }

    public void EquipShield()
    {
        equipment.SetActive(true);
        equipment.GetComponent<Image>().sprite = equipSprites[0];
        canShield = true;
    }

    public void EquipGun()
    {
        equipment.SetActive(true);
        equipment.GetComponent<Image>().sprite = equipSprites[1];
        canGun = true;
    }

    /// <summary>
    /// Hides the equipment icon, drops both shield and gun, and clears the manager's item message.
    /// </summary>
    void DeEquip()
    {
        equipment.SetActive(false);
        canShield = canGun = false;

        SendItemMessage("");
    }

    /// <summary>
    /// Each X press costs 50000 of the manager's static score, and with less than that nothing
    /// fires. The bullet appears 212 units to the right of the player and 6 units below.
    /// </summary>
    void ShootBullet( bool inputKey )
    {
        if (inputKey)
        {
            if (GameManagerSTAGE1.score < 50000) return;
            Instantiate(bulletPrefab, new Vector3(transform.localPosition.x + 212, transform.localPosition.y - 6, 0), Quaternion.identity).transform.SetParent(bulletSpawnPoint, false);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("LASER");
            gm.AddScore(-50000);
        }
    }

    /// <summary>
    /// Keeps the instance in iceObj so that DeSpawnIce can destroy it 10 seconds later.
    /// </summary>
    void SpawnIce()
    {
        SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("3xIce");		
        tension = 0;//テンションゲージを0にする
        iceObj = Instantiate(icePrefab, new Vector3(0, 120, 0), Quaternion.identity);
		iceObj.transform.SetParent(iceSpawnPoint, false);

		//消滅
		Invoke ("DeSpawnIce", 10f);
	}

	/// <summary>
	/// Clearing ThreeIceFlag and re-arming spawnIceFlag lets Update start a new bonus once tension
	/// reaches 100 again.
	/// </summary>
	void DeSpawnIce()
    {
        Destroy(iceObj.gameObject);
        SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("LOSS");		
        ThreeIceFlag = false;
        spawnIceFlag = true;
    }

    //ユリの書使用時
    public void YuriBook()
    {
        // Cure's cap turns this into a full heal. SpawnerScript waits 8.8 × specialYuriValue
        // between Yuri attempts, so 0.25 makes that 2.2 seconds.
        Cure(100);
        Unsealed();
        EquipShield();
        gm.specialYuriValue = 0.25f;
    }

    public void SendItemMessage(string input)
    {
        gm.ChangeMassage(input);
    }

    /// <summary>
    /// Tension is capped at 100; for example, 98 plus 5 ends at 100.
    /// </summary>
    public void Add_Tension(float add)
    {
        tension += add;

        if (tension >= 100f) tension = 100f;
    }

    public int GetScore()
    {
        return score;
    }

    /// <summary>
    /// Landing on anything tagged Ground re-enables jumping; OnCollisionStay2D repeats this, so
    /// ongoing contact restores the flag after ChangeState clears it.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag.Equals("Ground"))
        {
            if (isGround == false)
            {
                isGround = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Enemy") {
            // The shield takes the hit: the enemy is destroyed and HP is untouched, and the fifth
            // absorbed hit removes the equipment.
            if (canShield) {
				shieldHP--;

				if (shieldHP <= 0) {
					DeEquip ();
					SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("DEEQUIP");
				} else {
					SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("REFLECT");					
				}
				Add_Tension (5f);
				Destroy (col.gameObject);
				return;
			}
			myAudioSource.Play();

			// Each unshielded hit costs 10 HP, floored at 0, so ten hits from full set isGameOver
			// on the next Update.
			HP -= 10f;
			if (HP <= 0f)
				HP = 0f;
            Debug.Log(HP);
			fc.DamageFlush ();
			Add_Tension (5f);

		}

		//ユリ書ゲット
		if (col.gameObject.tag == "SpecialItem") {
            // Applies the effect of the held item, then resets itemNo to 0 and itemCanBuy to true
            // and saves the player record immediately.
            ItemMasterData.GetValue (gm.playerInfo.itemNo).effect.Use (this);
			SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("SPITEM");
			gm.playerInfo.itemCanBuy = true;
			gm.playerInfo.itemNo = 0;
			PlayerPrefsUtils.SetObject<PlayerInfo> ("PLAYER", gm.playerInfo);
			PlayerPrefs.Save ();
		
			Destroy (col.gameObject);
			Add_Tension (10f);
		}

		if (col.gameObject.tag == "Item") {
			//アイテム別に処理
			int i = 1;
			if(ThreeIceFlag)
				i = 3;
			// GetItemCount is read before AddItemCounter records this item. For example, point 10
			// with 2 items counted gives (10 + 200) × 1 = 210, or 630 during the ice bonus.
			int addScore = (col.gameObject.GetComponent<MoveItems> ().point + 100 * gm.GetItemCount ()) * i;

			scoreFlush.GetComponent<Text> ().text = "+ " + (addScore);
			scoreFlush.GetComponent<ScoreFlushController> ().ScoreFlush ();

			gm.AddScore (addScore);
			gm.AddItemCounter (col.gameObject.name);

			col.gameObject.GetComponent<MoveItems> ().DeleteObject ();
			gm.ChangeSpeed ();

			// Items on layer 9 also heal 20 HP and add 5 tension; all other items add 0.5.
			switch(col.gameObject.layer) {
				case 9:
					SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("KMS");
					Cure (20);		
					Add_Tension (5f);
					break;

				default:
					SingletonMonoBehaviour<AudioManager> .Instance.PlaySE ("GETCOIN");
					Add_Tension (0.5f);
					break;
			}
		}
	}

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag.Equals("Ground"))
        {
            if (isGround == false)
            {
                isGround = true;
            }
        }
    }
}
