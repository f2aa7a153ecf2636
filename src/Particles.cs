using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Particles : MonoBehaviour
{

    public GameObject trace;
    private Rigidbody rb;
    public Transform player;
    private int counter;
    public float frec = 0.01f;

    // Use this for initialization
    void Start()
    {
        
        // Requires an object tagged "Player" with a Rigidbody at start.
        rb = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
        player = GameObject.FindGameObjectWithTag("Player").transform;

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Spawns one trace every physics step, facing the car's horizontal velocity, so velocity (1,0,1)
    /// gives 45°.
    /// </summary>
    void FixedUpdate()
    {
        
            Instantiate(trace, transform.position, Quaternion.Euler(new Vector3(0, Mathf.Rad2Deg * Mathf.Atan2(rb.velocity.x, rb.velocity.z), 0)));

    }

    IEnumerator Trace()
    {
        yield return new WaitForSeconds(frec);
        Instantiate(trace, transform.position, Quaternion.Euler(new Vector3(0, Mathf.Rad2Deg * Mathf.Atan2(rb.velocity.x, rb.velocity.z), 0)));
        Debug.Log(Vector3.Angle(rb.velocity, Vector3.forward));
        StartCoroutine(Trace());
    }

}
