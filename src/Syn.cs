using UnityEngine;

public class Syn : MonoBehaviour
{
	public tk2dTextMesh Target;

	public tk2dTextMesh Me;

	// Use this for initialization
	void Start ()
	{
	}

	void LateUpdate()
	{
		// This runs in LateUpdate, so Me copies Target's text after the Update calls of that
		// frame.
		Me.text = Target.text;
	}
}
