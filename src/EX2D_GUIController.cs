using UnityEngine;

/// <summary>
/// Base of GameUI and the panels: a panel shown by Open and hidden by Close. The one opened last
/// and still open is in front and gets the back key.
/// </summary>
public class EX2D_GUIController : MonoBehaviour
{
	protected void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// Runs once, as the controller wakes (its first activation).
	/// </summary>
	public virtual void Initialize()
	{
	}

	public void Open()
	{
		Open(string.Empty);
	}

	/// <summary>
	/// Activates the panel, then plays its open animation.
	/// </summary>
	public virtual void Open(string animationName)
	{
		gameObject.SetActive(true);
		PlayOpenAnimation(animationName);
		OnOpened();
	}

	public void Close()
	{
		Close(string.Empty);
	}

	/// <summary>
	/// Plays the close animation, then deactivates the panel.
	/// </summary>
	public virtual void Close(string animationName)
	{
		PlayCloseAnimation(animationName);
		OnClosed();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// No animation art here: the panel shows at once.
	/// </summary>
	protected virtual void PlayOpenAnimation(string animationName)
	{
	}

	/// <summary>
	/// No animation art here: the panel hides at once.
	/// </summary>
	protected virtual void PlayCloseAnimation(string animationName)
	{
	}

	/// <summary>
	/// Brings the panel to the front.
	/// </summary>
	public virtual void OnOpened()
	{
		ApplicationManager.GetInstance().UI.BringToFront(this);
	}

	/// <summary>
	/// Takes the panel out of the front order.
	/// </summary>
	public virtual void OnClosed()
	{
		ApplicationManager.GetInstance().UI.Remove(this);
	}

	/// <summary>
	/// The back key, while this panel is in front.
	/// </summary>
	public virtual void OnEscape()
	{
	}
}
