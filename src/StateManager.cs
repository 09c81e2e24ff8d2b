using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the states of an owner by number and switches between them.
/// </summary>
public class StateManager<TState, TOwner> where TOwner : MonoBehaviour
{
	/// <summary>
	/// 登録されたステート
	/// </summary>
	private Dictionary<TState, State<TOwner>> m_States = new Dictionary<TState, State<TOwner>>();

	/// <summary>
	/// 現在のステート
	/// </summary>
	private State<TOwner> m_CurrentState;

	private TState m_CurrentStateNo;

	/// <summary>
	/// 現在のステート番号
	/// </summary>
	public TState CurrentStateNo {
		get { return m_CurrentStateNo; }
	}

	/// <summary>
	/// Adds the state class as a disabled behaviour on the owner's GameObject.
	/// </summary>
	public void AddState(TState state, System.Type type, TOwner owner)
	{
		State<TOwner> wState = (State<TOwner>)owner.gameObject.AddComponent(type);
		wState.enabled = false;
		wState.Owner = owner;
		m_States[state] = wState;
	}

	/// <summary>
	/// Leaves the current state and enters the given one.
	/// </summary>
	public void Change(TState state)
	{
		if (m_CurrentState != null) {
			m_CurrentState.OnExit();
			m_CurrentState.enabled = false;
		}

		// Set before OnEnter, so a change made inside OnEnter wins.
		m_CurrentStateNo = state;
		m_CurrentState = m_States[state];
		m_CurrentState.enabled = true;
		m_CurrentState.OnEnter();
	}
}
