using UnityEngine;

/// <summary>
/// The pause menu; the back key resumes as its resume button does.
/// </summary>
public class UIPauseMenu : EX2D_GUIController
{
	public override void OnEscape()
	{
		GameControllerBase.BaseInstance.ClosePauseMenu();
	}
}
