/*
 * Builds a seven-layer temple from prefabs, one layer each time the time accumulated in Update
 * passes 0.1 seconds. Update counts loop from 0 up to height and passes the current value to
 * BuildTower. BuildTower places a fixed pattern for that layer and parents every piece under the
 * "Blocks" object found in Start. The layers start with a stick rim and brick floor, continue
 * through cylinder columns and a brick deck, and end with four stick layers that narrow from four
 * rows to one.
 */
using UnityEngine;

public class SacredTempleGenerator : MonoBehaviour
{
    public Transform stickPrefab;
    public Transform brickPrefab;
    public Transform cubePrefab;
    public Transform cylinderPrefab;

    private float delta;

    private int height = 7;
    private int loop;

    private float span = 0.1f;

    private Transform parent;

    // Use this for initialization
    void Start ()
    {
        // A GameObject named "Blocks" must exist when Start runs, or this line throws.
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
            // The timer is reset rather than reduced by span, so leftover time is dropped and at
            // most one layer is built per frame.
            delta = 0;

            BuildTower(loop);

            loop++;
        }
    }

    void BuildTower(int loop)
    {
        Vector3 pos;
        
        // Layer 0 places sixteen rim sticks, four per side at offsets -3, -1, 1 and 3. The sides
        // at x ±4.25 are turned 90 degrees. A floor of 8 by 4 bricks follows, covering x -3 to 3
        // and z -3.5 to 3.5.
        if (loop == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                pos = new Vector3((i - 1.5f) * 2, 0.125f, 4.25f);
                Instantiate(stickPrefab, pos, Quaternion.identity, parent);

                pos = new Vector3((i - 1.5f) * 2, 0.125f, -4.25f);
                Instantiate(stickPrefab, pos, Quaternion.identity, parent);

                pos = new Vector3(4.25f, 0.125f, (i - 1.5f) * 2);
                Instantiate(stickPrefab, pos, Quaternion.AngleAxis(90, Vector3.up), parent);

                pos = new Vector3(-4.25f, 0.125f, (i - 1.5f) * 2);
                Instantiate(stickPrefab, pos, Quaternion.AngleAxis(-90, Vector3.up), parent);
            }

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    pos = new Vector3((j - 1.5f) * 2, 0.25f, i - 3.5f);
                    Instantiate(brickPrefab, pos, Quaternion.identity, parent);
                }
            }
        }
        else if (loop == 1)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // This is a 5 by 5 grid of cylinders spaced 1.75 apart, running from -3.5 to
                    // 3.5 on both axes.
                    pos = new Vector3((j - 2) * 1.75f, 1*0.5f, (i - 2) * 1.75f);
                    Instantiate(cylinderPrefab, pos, Quaternion.identity, parent);
                }
            }
        }
        else if (loop == 2)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Fifteen bricks sit at height 2.75 on x -2, 0 and 2, plus eight turned bricks
                    // at x ±3.5.
                    pos = new Vector3((j-1) * 2, 2*1.375f, (i - 2) * 1.75f);
                    Instantiate(brickPrefab, pos, Quaternion.identity, parent);
                }
            }

            for (int i = 0; i < 4; i++)
            {
                pos = new Vector3(3.5f, 2 * 1.375f, (i - 1.5f) * 2);
                Instantiate(brickPrefab, pos, Quaternion.AngleAxis(90, Vector3.up), parent);

                pos = new Vector3(-3.5f, 2 * 1.375f, (i - 1.5f) * 2);
                Instantiate(brickPrefab, pos, Quaternion.AngleAxis(90, Vector3.up), parent);
            }
        }
        else if (loop == 3)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    // Each of four rows gets sixteen turned sticks, 0.5 apart from x -3.75 to
                    // 3.75. Stick layers sit at y = 0.25 × (12.5 + k), which gives 3.125 here and
                    // 3.875 at the top.
                    pos = new Vector3((j - 7.5f) * 0.5f, 0.25f*12.5f, (i - 1.5f) * 2);
                    Instantiate(stickPrefab, pos, Quaternion.AngleAxis(90, Vector3.up), parent);
                }
            }
        }
        else if (loop == 4)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    // Each higher stick layer spreads sixteen sticks along z and has one column
                    // fewer: three at x -2, 0 and 2, then two at ±1, then one at 0.
                    pos = new Vector3((i - 1) * 2, 0.25f * 13.5f, (j - 7.5f) * 0.5f);
                    Instantiate(stickPrefab, pos, Quaternion.identity, parent);
                }
            }
        }
        else if (loop == 5)
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    pos = new Vector3((i - 0.5f) * 2, 0.25f * 14.5f, (j - 7.5f) * 0.5f);
                    Instantiate(stickPrefab, pos, Quaternion.identity, parent);
                }
            }
        }
        else if (loop == 6)
        {
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    pos = new Vector3(i * 2, 0.25f * 15.5f, (j - 7.5f) * 0.5f);
                    Instantiate(stickPrefab, pos, Quaternion.identity, parent);
                }
            }
        }
    }
}
