using UnityEngine;

/// <summary>
/// A state of a StateManager: a behaviour on the owner's GameObject, enabled while current.
/// </summary>
public class State<T> : MonoBehaviour
{
	private T m_Owner;

	/// <summary>
	/// ステートの持ち主
	/// </summary>
	public T Owner {
		get { return m_Owner; }
		set { m_Owner = value; }
	}

	/// <summary>
	/// アプリケーションマネージャー
	/// </summary>
	protected static ApplicationManager App {
		get { return ApplicationManager.GetInstance(); }
	}

	/// <summary>
	/// Runs when the state becomes current.
	/// </summary>
	public virtual void OnEnter()
	{
	}

	/// <summary>
	/// Runs when another state takes over.
	/// </summary>
	public virtual void OnExit()
	{
	}
}
