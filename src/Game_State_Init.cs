/*
 * Entering the play state clears the per-run counters and flags that Character and other code set
 * during play.
 */
using UnityEngine;

public class Game_State_Init : State<GameController>
{
    public override void OnEnter()
    {
        GameController.BombCount = 0;
        GameController.TsuruhasiCount = 0;
        GameController.EnemyFlag = false;
        GameController.ThornFlag = false;
    }

    public override void OnExit()
    {
    }

    //フレーム毎に回る
    void Update()
    {

    }
}
