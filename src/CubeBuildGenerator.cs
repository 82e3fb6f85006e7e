/*
 * Fills a width × heigth wall of prefabs under "Blocks" at z = posZ, spaced one unit apart with
 * the bottom row at y = 0.5. The defaults give 25 cubes at x 0–4 and y 0.5–4.5.
 */
using UnityEngine;

public class CubeBuildGenerator : MonoBehaviour {

    public Transform prefab;
    public int posZ;
    public int width = 5;
    public int heigth = 5;

    // Use this for initialization
    void Start () {
        
        Transform parent = GameObject.Find("Blocks").transform;

        Vector3 pos = Vector3.zero;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < heigth; j++)
            {
                pos = new Vector3(i, j + 0.5f, posZ);
                GameObject.Instantiate(prefab, pos, Quaternion.identity, parent);
            }
        }
    }
}
