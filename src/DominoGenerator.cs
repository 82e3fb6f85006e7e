/*
 * Lays out a snaking chain of 141 dominoes, one every 0.02 s. Two lead-in dominoes are followed by
 * 36-step cycles: a row of 13 running toward -x, a five-piece 180° turn near x = -4, a row of 13
 * running toward +x, and a turn near x = +4. Each cycle shifts 2.5 in z. The last of the 139 chain
 * steps (index 138) is countZ 3, countX 30, the end of a +x row.
 */
using UnityEngine;

public class DominoGenerator : MonoBehaviour
{
    public Transform dominoPrefab;
    float span = 0.02f;
    float delta = 0;
    int loop;
    Transform parent;

    // Use this for initialization
    void Start()
    {
        parent = GameObject.Find("Blocks").transform;
    }
    // Update is called once per frame
    void Update()
    {
        if (loop >= 141) return;
        delta += Time.deltaTime;
        if (delta > span)
        {
            delta = 0;
            BuildDomino(loop);
            loop++;
        }
    }

    void BuildDomino(int loop)
    {
        Vector3 pos;
        if (loop < 2)
        {
            // Loop 0 gives x = -4, which flips to 4; loop 1 gives 3.5. Both lead into the first
            // row, which starts at x = 3.
            pos = new Vector3(-4 + loop * 0.5f, 0.5f, -4);
            pos.x = pos.x * -1;
            GameObject.Instantiate(dominoPrefab, pos, Quaternion.identity, parent);
        }
        else
        {
            // Example: loop 40 gives 38, so countX is 2 and countZ is 1, placing the domino at (2,
            // 0.5, -1.5).
            int countX = (loop - 2) % 36;
            int countZ = Mathf.FloorToInt((loop - 2) / 36);
            if (countX < 13) //-x
            {
                // Spacing is 0.5, so countX 0 to 12 runs x from 3 down to -3.
                pos = new Vector3(3 - countX * 0.5f, 0.5f, -4 + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.identity, parent);
            }
            else if (countX == 13) //-x pi/6
            {
                // Turn pieces 13–17 arc out to x = -4 and back, rising from z -3.943 to -2.807 and
                // turning 30°, 60°, 90°, -60°, -30°. This bends the chain onto the return row.
                pos = new Vector3(-3.5f, 0.5f, -3.943f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(30, Vector3.up), parent);
            }
            else if (countX == 14) //-x pi/3
            {
                pos = new Vector3(-3.84f, 0.5f, -3.7f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(60, Vector3.up), parent);
            }
            else if (countX == 15) // -Z
            {
                pos = new Vector3(-4f, 0.5f, -3.375f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(90, Vector3.up), parent);
            }
            else if (countX == 16)
            {
                pos = new Vector3(-3.84f, 0.5f, -3.05f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(-60, Vector3.up), parent);
            }
            else if (countX == 17)
            {
                pos = new Vector3(-3.5f, 0.5f, -2.807f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(-30, Vector3.up), parent);
            }
            else if (countX < 31) //+X
            {
                // The return row sits 1.25 further in z than the outgoing row; countX 18 to 30
                // runs x from -3 to 3.
                pos = new Vector3(-3 + (countX - 18) * 0.5f, 0.5f, -2.75f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.identity, parent);
            }
            else if (countX == 31) // +x - pi/6
            {
                // The mirror turn rises from z -2.693 to -1.557, ending just before the next
                // cycle's row at z -1.5.
                pos = new Vector3(3.5f, 0.5f, -2.693f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(-30, Vector3.up), parent);
            }
            else if (countX == 32) // +x - pi/3
            {
                pos = new Vector3(3.84f, 0.5f, -2.45f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(-60, Vector3.up), parent);
            }
            else if (countX == 33) // Z
            {
                pos = new Vector3(4f, 0.5f, -2.125f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(90, Vector3.up), parent);
            }
            else if (countX == 34) // +x - pi/3
            {
                pos = new Vector3(3.84f, 0.5f, -1.8f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(60, Vector3.up), parent);
            }
            else if (countX == 35) // +x - pi/6
            {
                pos = new Vector3(3.5f, 0.5f, -1.557f + countZ * 2.5f);
                GameObject.Instantiate(dominoPrefab, pos, Quaternion.AngleAxis(30, Vector3.up), parent);
            }
        }
    }
}
