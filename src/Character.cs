/*
 * Drives the player character and resets the whole run. GameStart resets this object, the score
 * UI, sounds, followers and the Thorn, FloorFactory and BackgroundController singletons, and it
 * must run before play. FixedUpdate moves the character only while the GameController is in INIT.
 * Collision and trigger callbacks handle floors, items, enemies and cages. Coroutines time the
 * power-ups, the stun sparks and the intro sequence. State is shared through singletons and
 * GameController statics such as Score.
 */
using UnityEngine;
using System.Collections;

public class Character : Singleton<Character>
{
    /// <summary>
    /// Set true on touching a Floor-tagged collider and false on leaving one.
    /// </summary>
    private bool grounded;

    public GameObject TileBrokenPrefab;

    public float Speed;

    public GameObject Tsuruhashi;

    public Camera GameCamera;

    public bool Dowing;
    private float startMousePositionX;

    private float startCharacterPositionX;

    public bool IsGameStart;

    public Flower[] Shadows;

    public float ShadowTime;

    public GameObject Effect;

    public bool IsSuper;

    public GameObject BiribiriL;
    public GameObject BiribiriR;

    public tk2dSpriteAnimation Clips;

    public tk2dSprite[] Sprites;

    public int MaxGold = 99;
    public Transform BombBag;

    public tk2dSprite Sprite;

    /// <summary>
    /// While true, FixedUpdate ignores input and accumulates time until WaitTime; an enemy hit sets
    /// it.
    /// </summary>
    public bool Wait;
    public float WaitTime;
    public float time;

    /// <summary>
    /// Rows passed this run; DownFloor raises it and GameStart zeroes it.
    /// </summary>
    public int Floor;

    public string[] Names;

    /// <summary>
    /// Marks that the first GameStart has run, so the how-to panel opens only once.
    /// </summary>
    public bool ISStart;

    public Vector3 V;

    /// <summary>
    /// Written straight into the y velocity every physics step in INIT, so it acts as a constant
    /// fall speed, not an acceleration.
    /// </summary>
    public float Gravity;

    /// <summary>
    /// Floor calls this once per row the character passes. The score is capped at 9999, so a score
    /// of 9999 stays 9999.
    /// </summary>
    public void DownFloor()
    {
        Floor++;
        GameController.Score++;
        if(GameController.Score >  9999)
        {
            GameController.Score = 9999;
        }
        GameUI.Instance.GoldValue.text = GameController.Score.ToString();
    }

    /// <summary>
    /// On the first call this puts the game in WAIT and opens the how-to panel. Later calls only
    /// show the pause button and leave the state to the caller.
    /// </summary>
    public void GameStart()
    {
        Floor = 0;
        Time.timeScale = 1;
        Wait = false;
        time = 0;
        IsSuper = false;
        Debug.Log("GameStart");
        BiribiriL.SetActive(false);
        BiribiriR.SetActive(false);
        // Turns off the trigger mode that SpeedCoroutine may have left on, so floors become solid
        // again.
        this.collider.isTrigger = false;
        IsBomb = false;
        // Thorn returns to MaxDistance 400, the same base value that SpeedCoroutine restores.
        Thorn.Instance.Monzetsu = false;
        Thorn.Instance.Kemuri.SetActive(false);
        Thorn.Instance.MaxDistance = 400;
        // Only the first child is destroyed; BombBag holds at most one bomb because OnTriggerEnter
        // takes a bomb only while IsBomb is false.
        if(BombBag.childCount > 0)
        {
            Destroy(BombBag.GetChild(0).gameObject);
        }
        this.collider.enabled = true;
        GameController.Score = 0;
        GameUI.Instance.GoldValue.text = "0";
        Tsuruhashi.SetActive(false);
        transform.localPosition = Vector3.zero;
        SmoothFlow.Instance.transform.localPosition = new Vector3(0, 0, -100);
        SmoothFlow.Instance.enabled = true;
        Character.Instance.collider.enabled = true;
        App.Sound.StopBGM("GAME_00", 0, SoundManager.SOUND_KIND.BGM_00);
        App.Sound.PlayBGM("GAME_00", 1, SoundManager.SOUND_KIND.BGM_00);
        // Restores sprite i to "dwarf_i" (dwarf_0, dwarf_1, ...), undoing the suffix advances made
        // by Chanage.
        for (int i = 0; i < Sprites.Length; i++)
        {
            Sprites[i].SetSprite("dwarf_" + i);
        }
        // Each follower goes back to its target plus offset, visible but with its collider off.
        foreach(Flower f in Shadows)
        {
            f.renderer.enabled = true;
            f.collider.enabled = false;
            f.transform.position = f.Target.transform.position + f.Offset;
        }
        // FloorFactory resets LastY and isFirst here, so its next LateUpdate in INIT builds the
        // first row and places the character above it.
        FloorFactory.Instance.GameStart();
        rigidbody.velocity = Vector3.zero;
        BackgroundController.Instance.GameStart();
        Thorn.Instance.GameStart();
        Thorn.Instance.transform.position = Vector3.up * 400;
        if (!ISStart)
        {
            ISStart = true;
            GameController.Instance.ChangeState(GameController.STATE.WAIT);
            GameUI.Instance.PauseButton.SetActive(false);
            App.UI.HowTo.Open();
            App.UI.HowTo.SetCloseButtonCallbackTarget(gameObject);
        }
        else
        {
            GameUI.Instance.PauseButton.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves WAIT for INIT once the how-to panel is closed, which lets movement and floor building
    /// begin.
    /// </summary>
    void OnPushCloseHowTo()
    {
        GameController.Instance.ChangeState(GameController.STATE.INIT);
        GameUI.Instance.PauseButton.SetActive(true);
        App.UI.HowTo.Close();
    }

    /// <summary>
    /// Horizontal velocity is -Speed or +Speed from the arrow keys, or from a held mouse button on
    /// the left or right half of the screen; otherwise it is zero. Left wins when both sides apply.
    /// A press exactly at the midpoint moves neither way. Outside INIT only the x velocity is
    /// cleared.
    /// </summary>
    void FixedUpdate()
    {
        if (GameController.Instance.GetCurrentStateNo() == GameController.STATE.INIT)
        {
            //重力
            Vector3 v = rigidbody.velocity;
            v.y = Gravity;
            rigidbody.velocity = v;

            if (!Wait)
            {
                if (Input.GetKey(KeyCode.LeftArrow) || ((Input.GetMouseButton(0)) && Input.mousePosition.x < Screen.width / 2))
                {
                    Vector3 v2 = rigidbody.velocity;
                    v2.x = -Speed;
                    rigidbody.velocity = v2;
                    // A negative x scale mirrors the sprite to face left; the right branch sets it
                    // back to 1.
                    Sprite.scale = new Vector3(-1, 1, 1);
                    Sprite.animation.Play();
                }
                else if (Input.GetKey(KeyCode.RightArrow) || ((Input.GetMouseButton(0)) && Input.mousePosition.x > Screen.width / 2))
                {
                    Vector3 v2 = rigidbody.velocity;
                    v2.x = Speed;
                    rigidbody.velocity = v2;
                    Sprite.scale = new Vector3(1, 1, 1);
                    Sprite.animation.Play();
                }
                else
                {
                    ClearVelocity();
                }
            }
            else
            {
                // While stunned the character still falls at Gravity but cannot steer. Once time
                // reaches WaitTime, the counter resets and input resumes.
                ClearVelocity();
                time += Time.deltaTime;
                if (time >= WaitTime)
                {
                    time = 0;
                    Wait = false;
                }
            }
        }
        else
        {
            ClearVelocity();
        }
    }

    /// <summary>
    /// Clamps x to [-190, 190] after physics has moved the character; for example, x 205 becomes
    /// 190 while y and z are kept.
    /// </summary>
    void LateUpdate() 
    {
        if (transform.position.x > 190)
        {
            transform.position = new Vector3(190, transform.position.y, transform.position.z);
        }
        if (transform.position.x < -190)
        {
            transform.position = new Vector3(-190, transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// 動かないようにする
    /// </summary>
    void ClearVelocity()
    {
        // Clears only the x velocity, so the fall speed set from Gravity survives. It also stops
        // the walk animation and snaps the sprite back onto the character.
        Vector3 v = rigidbody.velocity;
        v.x = 0;
        rigidbody.velocity = v;
        Sprite.animation.Stop();
        Sprite.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Copies the character's current sprite name onto the given flower. It then advances the
    /// numeric suffix of every other visible sprite by one, up to 6: dwarf_3 becomes dwarf_4, while
    /// dwarf_6 stays. Names need a number after the first underscore for Convert.ToInt32 to parse.
    /// </summary>
    public void Chanage(Flower flower)
    {
        CurrentCharacter++;
        string name = Sprite.CurrentSprite.name;
        flower.GetComponent<tk2dSprite>().SetSprite(name);
        for (int i = 0; i < Sprites.Length; i++ )
        {
            tk2dBaseSprite s = Sprites[i];
            if ((s.renderer.enabled) && flower.gameObject != s.gameObject)
            {
                string[] spt = s.CurrentSprite.name.Split('_');
                int next = System.Convert.ToInt32(spt[1]) + 1;
                if(next < 7)
                {
                    s.SetSprite(spt[0] + "_" + next);
                }
            }
        }
    }
    //接地しているかどうか
    void OnCollisionStay(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Floor")
        {
            grounded = true;
        }
    }

    //接触したとき
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Floor")
        {
            grounded = true;
            // The step sound plays only when the new floor tile has a different parent from the
            // last one touched, so moving between tiles of one row is silent. The very first
            // landing is silent because current starts null.
            if (current != null)
            {
                if (current.parent != collisionInfo.transform.parent)
                {
                    App.Sound.PlaySE("SE_STEP", -1);
                }
            }
            current = collisionInfo.transform;
            // Each landing on a tile narrows every sibling tile's box collider by 128 in x, and
            // repeated landings on that row shrink them again.
            foreach (Transform c in collisionInfo.transform.parent)
            {
                if (c != collisionInfo.transform)
                {
                    Vector3 v = ((BoxCollider)c.collider).size;
                    v.x -= 128;
                    ((BoxCollider)c.collider).size = v;
                }
            }
        }
    }

    /// <summary>
    /// The last floor tile landed on, compared by parent to detect a move onto a different row.
    /// </summary>
    Transform current;

    //接地おしまい
    void OnCollisionExit(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Floor")
        {
            grounded = false;
        }
    }

    public int CurrentCharacter;

    /// <summary>
    /// True while a bomb sits in BombBag, which blocks picking up a second one.
    /// </summary>
    public bool IsBomb;

    /// <summary>
    /// For 4 seconds the collider is a trigger, so the character drops through floors and
    /// OnTriggerEnter breaks them. Thorn's MaxDistance is 800 during that time, 600 for 2 more
    /// seconds, then 400.
    /// </summary>
    public IEnumerator SpeedCoroutine()
    {
        this.collider.isTrigger = true;
        Tsuruhashi.SetActive(true);
        GameController.TsuruhasiCount++;
        Thorn.Instance.MaxDistance = 800;
        yield return new WaitForSeconds(4);
        Tsuruhashi.SetActive(false);
        this.collider.isTrigger = false;
        Thorn.Instance.MaxDistance = 600;
        yield return new WaitForSeconds(2);
        Thorn.Instance.MaxDistance = 400;
    }

    /// <summary>
    /// Enemies are knocked aside instead of stunning the character for 5 seconds. Each pickup
    /// starts its own timer, and whichever ends first clears the flag.
    /// </summary>
    public IEnumerator TateCoroutine()
    {
        IsSuper = true;
        yield return new WaitForSeconds(5);
        IsSuper = false;
    }

    /// <summary>
    /// Ignored outside INIT. In trigger mode only Floor-tagged tiles react. Otherwise the tag
    /// chooses the effect, and any unlisted tag is handled as gold.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(GameController.Instance.GetCurrentStateNo() != GameController.STATE.INIT)
        {
            return;
        }
        if (this.collider.isTrigger)
        {
            if (other.tag == "Floor")
            {
                App.Sound.PlaySE("SE_PICKAXE", -1);
                Debug.Log("Floor");
                Destroy(other.gameObject);
                // Spawns debris 30 below and 10 toward the camera, reskinned with the broken
                // tile's sprite, and removes it after 1 second. Destroy takes effect at frame end,
                // so the tile's sprite can still be read after the call.
                GameObject go = (GameObject)Instantiate(TileBrokenPrefab, this.transform.position + Vector3.back * 10 + Vector3.down * 30, Quaternion.identity);
                tk2dBaseSprite[] srps = go.GetComponentsInChildren<tk2dBaseSprite>();
                tk2dBaseSprite sp = other.GetComponent<tk2dBaseSprite>();
                foreach (tk2dBaseSprite s in srps)
                {
                   s.SetSprite(sp.CurrentSprite.name);
                }
                Destroy(go, 1);
            }
        }
        else
        {
            if (other.tag == "Item")
            {
                // Type 0 starts the pickaxe, 1 the enemy-repelling state and 2 a stored bomb; any
                // other value does nothing.
                int type = other.gameObject.GetComponent<Item>().Type;
                if(type == 0)
                {
                    StartCoroutine("SpeedCoroutine");
                    Destroy(other.gameObject);
                    App.Sound.PlaySE("SE_ITEM", -1);
                }
                else  if (type == 1)
                {
                    StartCoroutine("TateCoroutine");
                    Destroy(other.gameObject);
                }
                else if (type == 2)
                {
                    // While a bomb is held, another bomb is left untouched where it lies.
                    if( IsBomb == false)
                    {
                        IsBomb = true;
                        other.collider.enabled = false;
                        // Parenting the bomb under BombBag makes it travel with the character
                        // until GameStart destroys it.
                        other.transform.parent = BombBag;
                        other.transform.localPosition = Vector3.zero;
                        App.Sound.PlaySE("SE_ITEM", -1);
                    }
                }
            }
            else if (other.tag == "Enemy")
            {
                if (IsSuper)
                {
                    // The x offset is scaled by 5, and it is scaled by 5 again and used only if it
                    // then exceeds the y offset; y stays 0. For example, offset (10, 0) gives 50
                    // and then a push of 250 over 1 second. Offset (-10, 0) gives -50, which is
                    // not greater than 0, so there is no push.
                    Vector3 v = other.transform.position - this.transform.position;
                    v.x *= 5;
                    float x = 0;
                    float y = 0;
                    if ((v.x > v.y))
                    {
                        x = v.x * 5;
                    }
                    iTween.MoveAdd(other.gameObject, new Vector3(x, y, 0f), 1f);
                }
                else
                {
                    // EnemyFlag is set only for hits taken while the score is below 200.
                    if(GameController.Score < 200)
                    {
                        GameController.EnemyFlag = true;
                    }
                    // The punch lasts WaitTime, matching the stun that FixedUpdate counts down.
                    iTween.PunchPosition(gameObject, Vector3.one * 20, WaitTime);
                    rigidbody.velocity = Vector3.zero;
                    StartCoroutine(Tenmetus(other.gameObject));
                    Wait = true;
                    App.Sound.PlaySE("SE_FREEZE", -1);
                    Biribri();
                }
            }
            else if (other.tag == "Ori")
            {
                // A cage brings every follower back and sends the cage object a Play message.
                Re();
                other.SendMessage("Play");
            }
            else
            {
                // Gold is destroyed and the label is redrawn from the current score.
                Destroy(other.gameObject);
                App.Sound.PlaySE("SE_GOLD", -1);
                GameUI.Instance.GoldValue.text = System.Convert.ToString(GameController.Score);
            }
        }
    }

    /// <summary>
    /// Disables the enemy's collider so it cannot hit again, then toggles its active state three
    /// times at 0.1 s, leaving it inactive, and destroys it. The coroutine runs on the character,
    /// so deactivating the enemy does not stop it.
    /// </summary>
    public IEnumerator Tenmetus(GameObject go)
    {
        go.collider.enabled = false;
        for (int i = 0; i < 3; i++)
        {
            go.SetActive(!go.activeInHierarchy);
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(go);
    }

    /// <summary>
    /// Makes every follower visible, clears IsCatch and snaps each one to its target, so
    /// Flower.FixedUpdate resumes following.
    /// </summary>
    public void Re()
    {
        foreach(Flower f in Shadows)
        {
            f.renderer.enabled = true;
            f.IsCatch = false;
            f.transform.position = f.Target.transform.position + f.Offset;
        }
        App.Sound.PlaySE("SE_RECOVER", -1);
    }

    /// <summary>
    /// Timed intro of about 5 seconds. Thorn moves to 200 above the character, an effect spawns
    /// facing it, and Thorn shakes for 2 s. The followers then scatter 400 above the character
    /// within roughly 100 in x, clamped to 200. Thorn is sent 800 higher locally, and finally the
    /// state switches to INIT.
    /// </summary>
    public IEnumerator StartEffect()
    {
        iTween.MoveTo(Thorn.Instance.gameObject, iTween.Hash("y", transform.position.y + 200, "time", 1, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(1);
        GameObject go = (GameObject)Instantiate(Effect, transform.position + Vector3.back * 10, Quaternion.Euler(Vector3.left * 90));
        go.transform.LookAt(Thorn.Instance.transform);
        go.transform.parent = this.transform;
        Destroy(go, 3);
        yield return new WaitForSeconds(1);
        iTween.ShakePosition(Thorn.Instance.gameObject, Vector3.one * 30, 2);
        yield return new WaitForSeconds(2);
        foreach (Flower f in Shadows)
        {
            f.renderer.enabled = true;
            f.transform.position = new Vector3(Mathf.Clamp(transform.position.x + Random.Range(-100, 100), -200, 200), transform.position.y + 400, 0);
        }
        App.Sound.PlaySE("SE_RECOVER", -1);
        iTween.MoveAdd(Thorn.Instance.gameObject, iTween.Hash("islocal", true, "y", 800, "time", 1, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(1);
        GameController.Instance.ChangeState(GameController.STATE.INIT);
    }

    public void Biribri()
    {
        StartCoroutine(BiribiriC());
    }

    /// <summary>
    /// Alternates the two spark objects 10 times at 0.015 s per half step, about 0.3 s in all, then
    /// hides both.
    /// </summary>
    private IEnumerator BiribiriC()
    {
        for (int i = 0; i < 10; i++)
        {
            BiribiriL.SetActive(true);
            BiribiriR.SetActive(false);
            yield return new WaitForSeconds(0.015f);
            BiribiriL.SetActive(false);
            BiribiriR.SetActive(true);
            yield return new WaitForSeconds(0.015f);
        }
        BiribiriL.SetActive(false);
        BiribiriR.SetActive(false);
    }
}
