/*
 * Spawns a row of coins on a track block when it starts. When anything enters its trigger, it asks
 * MapGenerator for another block and destroys this one ten seconds later.
 */
using System.Collections;
using UnityEngine;

public class BlockTrigger : MonoBehaviour
{
    private MapGenerator mg;

    private Transform player;

    public Transform CoinsPivot;

    private ManagerGame gm;
    void Start()
    {
        mg = FindObjectOfType<MapGenerator>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        gm = FindObjectOfType<ManagerGame>();

        CoinsSpawn();
    }
    void OnTriggerEnter(Collider coll)
    {
        mg.Spawn();
        StartCoroutine("LifeTime");
    }

    void CoinsSpawn()
    {
        // The loop re-rolls the bound on every pass, because it evaluates Random.Range(5, 12)
        // again each time.
        for (int i = 0; i < Random.Range(5, 12); i++)
        {
            Transform coins = Instantiate(gm.coins).transform;
            coins.SetParent(CoinsPivot);
            // Each coin sits 3 units further along the pivot's local z: 0, 3, 6 and so on.
            coins.localPosition = new Vector3(0, 1, i * 3);
        }
    }

    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }
}
