/*
 * Moves an object toward the character on each physics step, at a speed that ramps up with the
 * score. It also follows the character's x and never stays more than MaxDistance above it. When
 * the gap drops below DeadDistance, one of three things happens. A held bomb stuns it for five
 * seconds, or it captures the last visible shadow flower and carries it off, or, if no shadow is
 * visible, it catches the character and ends the game. iTween drives the capture moves through
 * callbacks named by string, and IsBackOff pauses FixedUpdate until a flower capture finishes.
 */
using UnityEngine;
using System.Collections;

public class Thorn : Singleton<Thorn> {
    public float Speed;
    public float MaxDistance;
    public float DeadDistance;
    public float GameSpeed;
    public float MaxSpeed;
    public tk2dSpriteAnimator Animation; 
    public GameObject HelpPrefab;
    public GameObject Help;
    public float xSpeed;
    public bool Monzetsu;
    public bool IsBackOff;

    public GameObject Kemuri;

    // Use this for initialization
    public void GameStart () {
        Animation.Play ("Ghost");
        // GameSpeed restarts from Speed each game and then grows in FixedUpdate.
        GameSpeed = Speed;
        Kemuri.SetActive(false);
    }

    public IEnumerator BombCoroutine() {

        yield return new WaitForSeconds (5);
        Monzetsu = false;
        Kemuri.SetActive (false);
    }

    public void FixedUpdate () {

        // Nothing moves while a flower capture runs or once the game controller has left INIT.
        if (IsBackOff || GameController.Instance.GetCurrentStateNo () != GameController.STATE.INIT) {
            return;
        }



        // The cap is MaxSpeed plus up to 0.5 from the score. At Score 54 it adds 0.2, and from 135
        // on it adds the full 0.5. Below the cap, GameSpeed rises half a unit per second of step
        // time.
        if (MaxSpeed + Mathf.Clamp (GameController.Score / 270f, 0.0f, 0.5f) > GameSpeed) {
            GameSpeed += (Time.deltaTime  * 0.5f);
        }

        if (!Monzetsu) {
            // GameSpeed is units per physics step, not per second, along the local down axis.
            transform.Translate (Vector3.down * GameSpeed);
        }

        if (transform.position.y - Character.GetInstance().transform.position.y > MaxDistance) {
            transform.position = new Vector3 (transform.position.x, Character.GetInstance().transform.position.y + MaxDistance, transform.position.z);
        } 

        else if (transform.position.y - Character.GetInstance().transform.position.y < DeadDistance) {
            // While Monzetsu is set, this early return also skips the x follow below.
            if (Monzetsu) {
                return;
            }
            else if(Character.GetInstance().IsBomb) {
                // The bomb is used up: the counter goes up, the flag is cleared, the smoke is
                // shown, the stun coroutine starts, and the first child of the bomb bag is
                // destroyed.
                GameController.BombCount++;
                Character.GetInstance().IsBomb = false;
                Kemuri.SetActive(true);
                Monzetsu = true;


                StartCoroutine ("BombCoroutine");

                DestroyObject(Character.GetInstance().BombBag.GetChild (0).gameObject);

                App.Sound.PlaySE ("SE_BOMB");
                return;
            } else {


                // ThornFlag is set only when the catch happens before the score reaches 100.
                if (GameController.Score < 100) {
                    GameController.ThornFlag = true;
                }

                // Shadows are scanned from the end, so the highest-index visible one is taken
                // first; a capture returns without ending the game.
                for (int i = Character.GetInstance().Shadows.Length -1; i >= 0; i--) {
                    if (Character.GetInstance().Shadows [i].renderer.enabled) {
                        Character.GetInstance().Chanage (Character.GetInstance().Shadows [i]);
                        BackOff (Character.GetInstance().Shadows [i]);
                        return;
                    } 
                }

                // When no visible shadow is left, the controller waits and the character is
                // frozen, with its collider and SmoothFlow turned off, before the catch plays.
                GameController.Instance.ChangeState (GameController.STATE.WAIT);
                Character.GetInstance().rigidbody.velocity = Vector3.zero;
                Character.GetInstance().collider.enabled = false;
                SmoothFlow.GetInstance().enabled = false;

                GameOver ();
            }

          
        } 

        Vector3 pos = transform.position;
        if (!Monzetsu) {
            // With a 0.02 step and xSpeed 5, the x gap shrinks by 10 percent each step.
            pos.x = Mathf.Lerp (pos.x, Character.GetInstance().transform.position.x, Time.deltaTime * xSpeed);
        }
        transform.position = pos;

    }

    public void GameOver() {
        Animation.Play("Warai");
        App.Sound.PlaySE ("SE_CAUGHT");
        Character.GetInstance().collider.enabled = false;
        Vector3 pos = Character.GetInstance().transform.position;
        pos.x = transform.position.x;
        Character.GetInstance().transform.position = pos;




        // The object rises 800 units over 4 seconds. OnMoveUpdate keeps the character at this
        // object's y minus DeadDistance, and OnMoveCompleted switches to RESULT.
        iTween.MoveAdd(gameObject, iTween.Hash("y", 800,  "time", 4, "easetype", iTween.EaseType.linear, "onupdate", "OnMoveUpdate", "oncomplete", "OnMoveCompleted")); 

        StartCoroutine (Scale (Character.GetInstance().gameObject));


    }

    public void OnMoveUpdate() {
        Vector3 pos = Character.GetInstance().transform.position;
        pos.y = transform.position.y - DeadDistance;
        Character.GetInstance().transform.position = pos;
    } 

    public void OnMoveCompleted() {
        App.Sound.PlaySE ("SE_GAMEOVER");
        GameController.Instance.ChangeState (GameController.STATE.RESULT);
    }

    public void BackOff(Flower flower) {

        Help = Instantiate (HelpPrefab)as GameObject;
        Help.transform.position = flower.transform.position + new Vector3 (100.0f, 20.0f, -100.0f);




        // After a capture the speed drops to 2, and the ramp in FixedUpdate resumes from there.
        GameSpeed = 2.0f;
        Animation.Play ("Warai");


        flower.transform.localPosition = new Vector3 (transform.position.x, flower.transform.localPosition.y, flower.transform.localPosition.z);
        App.Sound.PlaySE ("SE_CAUGHT");
        flower.IsCatch = true;
        IsBackOff = true;

        // ignoretimescale and the real-time waits in Scale keep the capture running whatever the
        // time scale is. The flower is passed to both callbacks.
        iTween.MoveAdd(gameObject,  iTween.Hash("ignoretimescale", true, "islocal", true, "y", 400, "time", 2, "oncomplete", "OnBackCompleted", "oncompleteparams", flower, "easetype", iTween.EaseType.linear, "onupdate", "OnBackUpdate", "onupdateparams", flower)); 


        StartCoroutine (Scale (flower.gameObject));
    }

    private IEnumerator Scale(GameObject flower) {

        // Twenty flips 0.1 real seconds apart alternate the sign of x scale for about two seconds;
        // y and z are reset to 1.
        for (int i = 0; i < 20; i++) {
            flower.transform.localScale = new Vector3 (flower.transform.localScale.x * -1.0f, 1, 1);
            yield return StartCoroutine(WaitForSecondsIgnoreTimeScale (0.1f));
        }



    }

    public static IEnumerator WaitForSecondsIgnoreTimeScale(float time) {
        // realtimeSinceStartup keeps this wait running even when Time.timeScale is 0.
        float targetTime = Time.realtimeSinceStartup + time;
        while (Time.realtimeSinceStartup < targetTime) {
            yield return new WaitForEndOfFrame();
        }
    }

    public void OnBackUpdate(Flower flower) {
        Vector3 pos = flower.transform.position;
        pos.y = transform.position.y - DeadDistance;
        pos.z = transform.position.z - 1;
        flower.transform.position = pos;

        Help.transform.position = flower.transform.position + new Vector3(100.0f, 20.0f, -5.0f);
    }

    public void OnBackCompleted(Flower flower) {


        DestroyObject (Help);

        Animation.Play("Ghost");
        flower.IsCatch = false;
        // The captured flower stays hidden, and the highest-index visible shadow whose collider is
        // off gets its collider back.
        flower.renderer.enabled = false;


        for (int i = Character.GetInstance().Shadows.Length - 1; i >= 0; i--) {
            if (Character.GetInstance().Shadows [i].renderer.enabled && !Character.GetInstance().Shadows [i].collider.enabled) {
                Character.GetInstance().Shadows [i].collider.enabled = true;
                break;
            } 
        }

        // Clearing IsBackOff lets FixedUpdate resume.
        IsBackOff = false;
    }

}
