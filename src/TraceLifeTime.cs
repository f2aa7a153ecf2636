using UnityEngine;

public class TraceLifeTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Each trace mark lives 0.7 s. With one spawned per 0.02 s physics step, about 35 exist at
        // once.
        Destroy(gameObject, 0.7f);
	}
}
