/*
 * Parents the camera to the Player-tagged object and sways it sideways from swipe input each
 * frame. Deattacher unparents it and stops the sway.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private Transform aim;

    public float angle;

    public float x;
    public float y;

    private bool isPlaying = true;

    void Start()
    {
        aim = GameObject.FindGameObjectWithTag("Player").transform;
        transform.SetParent(aim);
        transform.localPosition = new Vector3(aim.position.x, aim.position.y + 10, aim.forward.z - 15);
        transform.localRotation = Quaternion.Euler(36, 0, 0);
    }

    void Update()
    {
        if (isPlaying)
        {
            CameraEffect();
        }
    }

    void CameraEffect()
    {
        // The angle accumulates swipe movement and is clamped to between -5 and 5. On frames with
        // no swipe, it eases back toward zero by 0.2 per frame.
        angle += Swipe.dx;

        if (angle > 5)
        {
            angle = 5;
        }
        if (angle < -5)
        {
            angle = -5;
        }
        if (Swipe.dx == 0)
        {
            if ((angle > 0) && (angle != 0))
            {
                angle -= 0.2f;
            }
            if ((angle < 0) && (angle != 0))
            {
                angle += 0.2f;
            }
        }
        // The sideways offset is the angle times -2. For example, an angle of 5 puts the camera at
        // local x = -10.
        transform.localPosition = new Vector3(-angle * 2, aim.position.y + 10, aim.forward.z - 10);
    }

    public void Deattacher()
    {
        transform.SetParent(null);
        isPlaying = false;
    }
}
