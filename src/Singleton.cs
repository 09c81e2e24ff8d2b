using UnityEngine;

/// <summary>
/// Base of the behaviours that exist once: found in the scene, else made on a new GameObject
/// named after the class.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T m_Instance;

	/// <summary>
	/// The one instance
	/// </summary>
	public static T Instance {
		get { return GetInstance(); }
	}

	/// <summary>
	/// アプリケーションマネージャー
	/// </summary>
	protected static ApplicationManager App {
		get { return ApplicationManager.GetInstance(); }
	}

	/// <summary>
	/// Returns the instance, finding or making it on first use.
	/// </summary>
	public static T GetInstance()
	{
		if (m_Instance == null) {
			m_Instance = FindObjectOfType<T>();
			if (m_Instance == null) {
				// Awake runs inside AddComponent, so Init has run when this returns.
				m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return m_Instance;
	}

	protected void Awake()
	{
		if (m_Instance == null) {
			m_Instance = (T)this;
		}
		if (m_Instance == this) {
			Init();
		}
	}

	/// <summary>
	/// Runs once, as the instance wakes.
	/// </summary>
	protected virtual void Init()
	{
	}
}
