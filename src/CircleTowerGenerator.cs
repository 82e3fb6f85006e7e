/*
 * Stacks height rings of petalCount cubes on a circle of radius around the world origin, one ring
 * every 0.1 seconds, each 1 unit higher starting at y 0.5, parented to "Blocks".
 */
using UnityEngine;

public class CircleTowerGenerator : MonoBehaviour {
    
    public Transform cubePrefab;
    public int height = 5;
    public int petalCount = 16;
    public float radius = 3.5f;

    float span = 0.1f;
    float delta = 0f;
    int loop = 0;
    Transform parent;

    // Start is called before the first frame update
    void Start () {
        parent = GameObject.Find ("Blocks").transform;
    }

    // Update is called once per frame
    void Update () {
        if (loop >= height) {
            return;
        }

        delta += Time.deltaTime;
        if (delta > span) {
            delta = 0f;
            BuildTower (loop);
            loop++;
        }
    }

    void BuildTower (int loop) {
        float span = 360f / petalCount;
        // Odd rings shift by half a step, like brickwork; with 16 cubes the step is 22.5 degrees,
        // so odd rings start at 11.25.
        float offset = ((loop % 2) == 0) ? 0f : 0.5f;

        for (int i = 0; i < petalCount; i++) {
            Vector3 pos = this.transform.position;
            float deg = span * (i + offset);
            float rad = deg * Mathf.Deg2Rad;
            float x = radius * Mathf.Cos (rad);
            float z = radius * Mathf.Sin (rad);
            Vector3 cubePos = new Vector3 (x, 0.5f + loop, z);

            // Turned by −deg about up so each cube follows its place on the circle.
            Instantiate (cubePrefab, cubePos, Quaternion.AngleAxis (-deg, Vector3.up), parent);
        }
    }
}
