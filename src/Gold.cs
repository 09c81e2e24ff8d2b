using UnityEngine;

/// <summary>
/// Marks the coin prefab; Character picks coins up by their trigger.
/// </summary>
public class Gold : MonoBehaviour
{
}
