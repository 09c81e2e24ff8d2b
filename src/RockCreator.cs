using UnityEngine;

public class RockCreator : MonoBehaviour {
	/// <summary>
	/// Public, so Unity serializes it and fills it from the Inspector.
	/// </summary>
	public GameObject[] Rocks;

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
