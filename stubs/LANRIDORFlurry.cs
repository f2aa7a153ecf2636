// Stand-in for the Flurry analytics plug-in's component: events are logged, not sent.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public void pSetEventStr(string eventName) => Debug.Log("Analytics event: " + eventName);
}
