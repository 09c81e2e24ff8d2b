/*
 * Shows the Japanese how-to panel on a Japanese system language and the other panel otherwise,
 * decided once at Start.
 */
using UnityEngine;

public class HowToPanel : MonoBehaviour {
	
	public GameObject HowTo;
	public GameObject HowTo_JP;
	
	void Start(){
		HowTo_JP.SetActive( Application.systemLanguage == SystemLanguage.Japanese);
		HowTo.SetActive( Application.systemLanguage != SystemLanguage.Japanese);		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
