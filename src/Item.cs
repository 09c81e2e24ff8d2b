using UnityEngine;

/// <summary>
/// An item on a floor.
/// </summary>
public class Item : MonoBehaviour
{
	/// <summary>
	/// 0: pickaxe, 1: shield, 2: bomb
	/// </summary>
	public int Type;
}
