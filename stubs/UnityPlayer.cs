// Stand-in for the Android player's com.unity3d.player.UnityPlayer: UnitySendMessage queues a message that reaches the named root object on the next frame, as on a device.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityPlayerMessages pump = UnityEngine.Object.FindObjectOfType<UnityPlayerMessages>();
            if (pump == null) pump = new GameObject("UnityPlayerMessages").AddComponent<UnityPlayerMessages>();
            pump.Queue.Add(new[] { gameObjectName, methodName, message });
        }
    }

    /// <summary>Delivers the queued messages in its Update, after the Java call has returned.</summary>
    public class UnityPlayerMessages : MonoBehaviour
    {
        public readonly List<string[]> Queue = new List<string[]>();

        void Update()
        {
            string[][] due = Queue.ToArray();
            Queue.Clear();
            foreach (string[] m in due)
            {
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Debug.Log("UnitySendMessage: no GameObject named " + m[0]);
                else target.SendMessage(m[1], m[2]);
            }
        }
    }
}
