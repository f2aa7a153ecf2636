/*
 * Builds the track by chaining random block prefabs, placing each one at the position and rotation
 * of the previous block's first child. Start lays two blocks and Spawn adds the next one.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour {

    [Header("Карты")]
    public GameObject[] block;

    private Vector3 prevBlock;
    private Vector3 prevBlockRot;

    // Use this for initialization
    void Start () {

        for(int i = 0; i < 2; i++)
        {
            Spawn();
        }

    }

    public void Spawn()
    {
       
        // The first block sits at the origin with no rotation, because both stored vectors start
        // at zero.
        GameObject obj = Instantiate(block[Random.Range(0, block.Length)], prevBlock, Quaternion.Euler(prevBlockRot));
        prevBlock = obj.transform.GetChild(0).position;
        prevBlockRot = obj.transform.GetChild(0).eulerAngles;

    }
}
