/*
 * Pause state of the game controller; entering and leaving it do nothing.
 */
using UnityEngine;

public class Game_State_Pause : State<GameController>
{
    public override void OnEnter()
    {

    }

    public override void OnExit()
    {

    }

    void Update()
    {

    }
}
