/*
 * Drives the player car. Each physics step pushes it forward at a constant acceleration, steers it
 * from Swipe.dx, leans the body and turns the front wheels. Each frame spins all wheels. When the
 * direction of motion is more than 10 degrees off the car's heading, it switches on emission for
 * every particle system and sets AS2 to full volume; otherwise it switches both off. A collision
 * plays the clip AC, spawns two effects, detaches the camera, starts ManagerGame.LosePanel and
 * destroys the car.
 */
using UnityEngine;

public class PLayerController : MonoBehaviour {

    [Header("Wheels")]
    public Transform[] wheel;

    [Header("Forward Wheels")]
    public Transform[] Forwardwheel;

    [Header("Body")]
    public Transform BodyMesh;

    private Rigidbody rb;
    private float angle;
    private float angle_body;
    private ParticleSystem[] ps;
    private ManagerGame gm;
    private float angle_wheel;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        // Collects every ParticleSystem in the scene at start, not only the car's own.
        ps = FindObjectsOfType<ParticleSystem>();
        gm = FindObjectOfType<ManagerGame>();
    }
	
	// Update is called once per frame
	void Update () {

        WheelRotation();

        if (Vector3.Angle(transform.forward,rb.velocity) > 10)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].enableEmission = true;
            }


            gm.AS2.volume = 1f;
        }
        else
        {
            for(int i = 0; i < ps.Length; i++)
            {
                ps[i].enableEmission = false;
            }
            gm.AS2.volume = 0f;
        }

    }

    void FixedUpdate()
    {
        Moving();
        Turning();
    }

    void Moving()
    {
        // Acceleration mode ignores mass, adding 100 units per second squared along the heading.
        rb.AddForce(transform.forward*100, ForceMode.Acceleration);
    }

    void Turning()
    {
        // The gain is 5 plus twice the sensitivity: at 0.5 it is 6, so a dx of 0.1 adds 0.6
        // degrees each step. The sum is applied as yaw -angle.
        angle += Swipe.dx * (5+PlayerPrefs.GetFloat("sensitivity")*2);
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, -angle, transform.eulerAngles.z);

        // While swiping, the lean follows dx directly (dx 0.1 gives 21 degrees). After release it
        // eases toward 0 by at most 3 degrees per step and is drawn clamped to ±60.
        if (Swipe.dx != 0)
            angle_body = Swipe.dx * 210;
        else
        {
            if (angle_body > 0 && angle_body != 0)
                angle_body -= Mathf.Clamp(angle_body, 0, 3f);
            if (angle_body < 0 && angle_body != 0)
                angle_body += Mathf.Clamp(-angle_body, 0, 3f);
        }
        BodyMesh.localRotation = Quaternion.Euler(BodyMesh.localRotation.eulerAngles.x, -Mathf.Clamp(angle_body, -60, 60), BodyMesh.localRotation.eulerAngles.z);

        // Steering builds up by at most 2.1 degrees per step, stops at ±30, and returns toward 0
        // by up to 2 degrees per step once the swipe ends.
        angle_wheel += Mathf.Clamp(Swipe.dx, -0.3f, 0.3f) * 7;
        if (angle_wheel > 30)
            angle_wheel = 30;
        if (angle_wheel < -30)
            angle_wheel = -30;
        if(Swipe.dx == 0)
        {
            if (angle_wheel > 0 && angle_wheel != 0)
                angle_wheel -= Mathf.Clamp(angle_wheel, 0, 2f);
            if (angle_wheel < 0 && angle_wheel != 0)
                angle_wheel += Mathf.Clamp(-angle_wheel, 0, 2f);
        }
        for (int i = 0; i < Forwardwheel.Length; i++)
        {
            Forwardwheel[i].transform.localRotation = Quaternion.Euler(Forwardwheel[i].transform.localRotation.eulerAngles.x, Mathf.Clamp(angle_wheel, -30, 30), Forwardwheel[i].transform.localRotation.eulerAngles.z);
        }

    }

    void WheelRotation()
    {
        for (int i = 0; i < wheel.Length; i++)
        {
            // Turns by 10 degrees per frame, so the spin speed depends on frame rate.
            wheel[i].Rotate(Vector3.right, 10);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        AudioSource AS = FindObjectOfType<ManagerGame>().AS;
        AS.clip = FindObjectOfType<ManagerGame>().AC;
        AS.loop = false;
        AS.volume= PlayerPrefs.GetFloat("sound");
        AS.Play();
        // Silences AS2, since the car is destroyed before Update can reset it.
        gm.AS2.volume = 0;
        FindObjectOfType<CameraController>().Deattacher();
        Instantiate(gm.explose, transform.position, Quaternion.identity);
        Instantiate(gm.explose_car, transform.position, Quaternion.identity);
        FindObjectOfType<ManagerGame>().StartCoroutine("LosePanel");
        Destroy(gameObject);
    }
}
