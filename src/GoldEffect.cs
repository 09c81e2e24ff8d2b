/*
 * Holds a prefab and a target for a gold effect; Play has an empty body.
 */
using UnityEngine;

public class GoldEffect : MonoBehaviour {
	
	public GameObject GoldPrefab;
	public GameObject Target;
	
	public void Play(){
		
	}


}
