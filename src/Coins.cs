/*
 * A spinning pickup: when the Player touches it, it adds a coin through ManagerGame, destroys
 * itself and plays its clip at the camera's position.
 */
using UnityEngine;

public class Coins : MonoBehaviour
{
    private ManagerGame gm;

    public AudioClip ac;

    private Transform aim;

    void Start()
    {
        gm = FindObjectOfType<ManagerGame>();
        aim = FindObjectOfType<CameraController>().transform;
    }

    void Update()
    {
        transform.Rotate(Vector3.up, 1);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            gm.AddCoins();
            Destroy(gameObject);

            AudioSource.PlayClipAtPoint(ac, aim.position);
        }
    }
}
