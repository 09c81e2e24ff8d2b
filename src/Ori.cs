/*
 * Raises ori by 50 units over half a second, then destroys this object.
 */
using UnityEngine;
public class Ori : MonoBehaviour {
	public GameObject ori;

	public void Play () {
		iTween.MoveAdd(ori, iTween.Hash( "y", 50, "time", 0.5));
		// The delay equals the 0.5-second move time.
		Destroy(gameObject, 0.5f);
	}
}
