/*
 * Stacks a tower of crossed stick pairs under "Blocks", adding one layer every 0.1 seconds of
 * accumulated time until height layers exist.
 */
using UnityEngine;

public class StickTowerGenerator : MonoBehaviour
{
    public Transform stickPrefab;

    private float delta;

    public int height = 1;
    private int loop;

    private float span = 0.1f;

    private Transform parent;

    // Use this for initialization
    void Start ()
    {
        parent = GameObject.Find("Blocks").transform;
    }

    // Update is called once per frame
    void Update ()
    {
        if (loop >= height)
        {
            return;
        }

        delta += Time.deltaTime;

        if (delta > span)
        {
            delta = 0;

            BuildTower(loop);

            loop++;
        }
    }

    void BuildTower(int loop)
    {
        // Each layer has two unrotated sticks at z ±0.5 and, 0.25 higher, two sticks turned 90
        // degrees at x ±0.5. Layers rise 0.5 apart, so layer 2 puts the pairs at y 1.225 and
        // 1.475.
        Vector3 pos1 = new Vector3(0, 0.5f * 0.45f, 0.5f);
        Vector3 pos2 = pos1 + Vector3.back;

        Vector3 pos3 = new Vector3(-0.5f, 0.5f * 0.95f, 0);
        Vector3 pos4 = pos3 + Vector3.right;
        
        Instantiate(stickPrefab, pos1 + Vector3.up * loop * 0.5f, Quaternion.identity, parent);
        Instantiate(stickPrefab, pos2 + Vector3.up * loop * 0.5f, Quaternion.identity, parent);

        Instantiate(stickPrefab, pos3 + Vector3.up * loop * 0.5f, Quaternion.AngleAxis(90, Vector3.up), parent);
        Instantiate(stickPrefab, pos4 + Vector3.up * loop * 0.5f, Quaternion.AngleAxis(90, Vector3.up), parent);
    }
}
