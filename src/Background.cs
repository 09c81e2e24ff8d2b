/*
 * Groups one background panel's two rock creators, restarted whenever the panel recycles.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    public RockCreator Rocks1;
    public RockCreator Rocks2;
}
