/*
 * Each physics step, moves its own object so its height equals Target's height plus OffsetY,
 * leaving x and z unchanged.
 */
using UnityEngine;

public class SmoothFlow : Singleton<SmoothFlow>
{
	public float Speed;
	public GameObject Target;
	public float OffsetY;

	Camera mCamera;

	// Use this for initialization
	void Start ()
	{
		mCamera = this.GetComponent<Camera>();
	}

	void FixedUpdate()
	{
		this.transform.position = new Vector3(this.transform.position.x, Target.transform.position.y + OffsetY, this.transform.position.z);
	}
}
