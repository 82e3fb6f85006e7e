/*
 * Adds one cube every 0.1 s, spread over several frames, each cube getting a CubeRoundController.
 * The first 18 calls build an outer square ring (5 + 5 + 4 + 4 cubes) near ±4.5. Calls 18–23 build
 * an inner ring of six with pathRadius 2 and lovorotation off. Call 24 spawns nothing and instead
 * clears pause on every controller under "Blocks".
 */
using UnityEngine;

public class CubeRoundGenerator : MonoBehaviour
{
    public Transform cubePrefab;
    float span = 0.1f;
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
        // After loop reaches 25, BuildTower has run for values 0 to 24 and nothing more happens.
        if (loop >= 25) return;
        delta += Time.deltaTime;
        if (delta > span)
        {
            // The timer is reset to zero rather than reduced by span, so at most one cube is made
            // per frame and the leftover time is dropped.
            delta = 0;
            BuildTower(loop);
            loop++;
        }
    }

    void BuildTower(int loop)
    {
        Transform go = null;
        //-X
        if (loop < 5)
        {
            var pos = new Vector3(-4.5f, 0.5f, -4.5f);
            int idx = loop;
            // Cubes are two units apart along the edge; for example, loop 3 gives (-4.5 + 6, 0.5,
            // -4.5) = (1.5, 0.5, -4.5).
            go = GameObject.Instantiate(cubePrefab, pos + Vector3.right * idx * 2, Quaternion.identity, parent);
        }
        else if (loop < 10)
        {
            var pos = new Vector3(4.5f, 0.5f, -3.5f);
            int idx = loop % 5;
            go = GameObject.Instantiate(cubePrefab, pos + Vector3.forward * idx * 2, Quaternion.identity, parent);
        }
        else if (loop < 14)
        {
            var pos = new Vector3(2.5f, 0.5f, 4.5f);
            int idx = loop - 10;
            go = GameObject.Instantiate(cubePrefab, pos + Vector3.left * idx * 2, Quaternion.identity, parent);
        }
        else if (loop < 18)
        {
            var pos = new Vector3(-4.5f, 0.5f, 3.5f);
            int idx = loop - 14;
            go = GameObject.Instantiate(cubePrefab, pos + Vector3.back * idx * 2, Quaternion.identity, parent);
        }
        else if (loop < 20)
        {
            var pos = new Vector3(1.5f, 0.5f, -1.5f);
            int idx = loop - 18;
            go = GameObject.Instantiate(cubePrefab, pos + Vector3.left * idx * 2, Quaternion.identity, parent);
        }
        else if (loop < 22)
        {
            var pos = new Vector3(-1.5f, 0.5f, -0.5f);
            int idx = loop - 20;
            go = GameObject.Instantiate(cubePrefab, pos + Vector3.forward * idx * 2, Quaternion.identity, parent);
        }
        else if (loop < 23)
        {
            var pos = new Vector3(0.5f, 0.5f, 1.5f);
            go = GameObject.Instantiate(cubePrefab, pos, Quaternion.identity, parent);
        }
        else if (loop < 24)
        {
            var pos = new Vector3(1.5f, 0.5f, 0.5f);
            go = GameObject.Instantiate(cubePrefab, pos, Quaternion.identity, parent);
        }
        if (go != null)
        {
            var ctr = go.gameObject.AddComponent<CubeRoundController>();
            // Loops 18–23 are the inner ring.
            if (loop >= 18)
            {
                ctr.pathRadius = 2;
                ctr.lovorotation = false;
            }
        }
        // Runs only on the last call, so every cube is released together; any direct child of
        // "Blocks" that has a CubeRoundController is included.
        if(loop==24)
        {
            var b = GameObject.Find("Blocks");
            var num = b.transform.childCount;
            for(int i=0;i<num;i++)
            {
                var child = b.transform.GetChild(i);
                var controller = child.GetComponent<CubeRoundController>();
                if(controller!=null)
                {
                    controller.pause = false;
                }
            }
        }
    }
}
