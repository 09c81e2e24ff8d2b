using UnityEngine;

/// <summary>
/// Idle state: it adds no work of its own; the other scripts wait by checking the state.
/// </summary>
public class Game_State_Wait : State<GameController>
{
}
