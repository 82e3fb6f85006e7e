/*
 * Builds a ten-pin triangle under the "Blocks" object, one row every 0.1 seconds: 4, 3, 2 and 1
 * pins at z −2, −1, 0 and 1, each row centered on x 0 with 1-unit spacing, all shifted by adjustX
 * and adjustZ in world space.
 */
using UnityEngine;

public class BowlingGenerator : MonoBehaviour {
    
    public Transform pinPrefab;
    float span = 0.1f;
    float delta = 0f;
    int loop = 0;
    Transform parent;

    public float adjustX;
    public float adjustZ;

    // Start is called before the first frame update
    void Start () {
        parent = GameObject.Find ("Blocks").transform;
    }

    // Update is called once per frame
    void Update () {
        // Stops after row 3, so the four rows are placed once.
        if(loop >= 4) {
            return;
        }
        delta += Time.deltaTime;
        if (delta > span) {
            delta = 0f;
            BuildBowling(loop);
            loop++;
        }
    }

    void BuildBowling (int loop) {
        Vector3 p;

        if (loop == 0) {
            for (int i = 0; i < 4; i++) {
                p = new Vector3 (-1.5f + i + adjustX, 0f, -2f + adjustZ);
                Instantiate (pinPrefab, p, Quaternion.identity, parent);
            }
            return;
        }

        if (loop == 1) {
            for (int i = 0; i < 3; i++) {
                p = new Vector3 (i - 1f + adjustX, 0f, -1f + adjustZ);
                Instantiate (pinPrefab, p, Quaternion.identity, parent);
            }
            return;
        }

        if (loop == 2) {
            for (int i = 0; i < 2; i++) {
                // Two pins at x −0.5 and 0.5, in the gaps of the row before.
                p = new Vector3 (i - 1f/2f + adjustX, 0f, 0f + adjustZ);
                Instantiate (pinPrefab, p, Quaternion.identity, parent);
            }
            return;
        }

        if (loop == 3) {
            p = new Vector3 (0f + adjustX, 0f, 1f + adjustZ);
            Instantiate (pinPrefab, p, Quaternion.identity, parent);

            return;
        }
    }
}
