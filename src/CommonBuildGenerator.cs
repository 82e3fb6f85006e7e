/*
 * Places a fixed scene under the "Blocks" object at start: two spheres, a stack of five cubes and
 * two cylinders.
 */
using UnityEngine;

public class CommonBuildGenerator : MonoBehaviour {

    public Transform spherePrefab;
    public Transform cubePrefab;
    public Transform cylinderPrefab;

    // Use this for initialization
    void Start () {

        // Find returns null when no object is named "Blocks", and .transform then throws.
        Transform parent = GameObject.Find("Blocks").transform;

        // class 1
        GameObject.Instantiate(spherePrefab, new Vector3(1.11f, 1f, 3.36f), Quaternion.identity, parent);
        GameObject.Instantiate(spherePrefab, new Vector3(3.27f, 1.0f, 1.66f), Quaternion.identity, parent);

        // class 2
        GameObject.Instantiate(cubePrefab, new Vector3(-2.1f, 0.5f, 1.93f), Quaternion.AngleAxis(22.5f, Vector3.up), parent);
        GameObject.Instantiate(cubePrefab, new Vector3(-1.85f, 1.5f, 1.43f), Quaternion.identity, parent);
        GameObject.Instantiate(cubePrefab, new Vector3(-2.35f, 1.5f, 2.43f), Quaternion.identity, parent);
        GameObject.Instantiate(cubePrefab, new Vector3(-2.1f, 2.5f, 1.93f), Quaternion.AngleAxis(45, Vector3.up), parent);
        GameObject.Instantiate(cubePrefab, new Vector3(-2.1f, 3.5f, 1.93f), Quaternion.identity, parent);

        // class 3
        GameObject.Instantiate(cylinderPrefab, new Vector3(-0.65f, 0, 4), Quaternion.identity, parent);
        GameObject.Instantiate(cylinderPrefab, new Vector3(-0.6f, 2, 3.89f), Quaternion.identity, parent);
    }
}
