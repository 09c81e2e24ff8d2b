/*
 * Eases a follower toward its target plus offset on each physics step and mirrors it to face that
 * way, unless it is caught.
 */
using UnityEngine;

public class Flower : MonoBehaviour {

    public GameObject Target;

    public float Speed;

    public Vector3 Offset;

    public bool IsCatch;

    void FixedUpdate()
    {
        if (!IsCatch)
        {
            Vector3 t = Target.transform.position + Offset;
            transform.localScale = new Vector3(transform.position.x > t.x ? -1 : 1, 1, 1);
            // Lerp by deltaTime*Speed: with Speed 5 and a 0.02 s step, it closes 10% of the
            // remaining gap per step.
            transform.position = Vector3.Lerp(transform.position, Target.transform.position + Offset, Time.deltaTime * Speed);
        }
    }

    void OnTriggerEnter(Collider other)
    {

    }
}
