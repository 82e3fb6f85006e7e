/*
 * Builds a tower of crossed stick layers under the Blocks object, adding one layer from Update
 * every 0.1 s until height layers exist.
 */
using UnityEngine;

public class JengaTowerGenerator : MonoBehaviour
{
    public Transform stickPrefab;

    private float delta;
    public int height = 16;
    private int loop;
    private float span = 0.1f;
    private Transform parent;

    // Start is called before the first frame update
    void Start()
    {
        parent = GameObject.Find("Blocks").transform;
    }

    // Update is called once per frame
    void Update()
    {

        // Once loop reaches height nothing more is built. With height 16, building takes just over
        // 1.6 s.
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

    /// <summary>
    /// Each layer holds three sticks 0.5 apart at y = 0.15 + 0.3 × loop, so layer 3 sits at 1.05.
    /// Even layers line up along z unrotated, and odd layers run along x turned 90° about the up
    /// axis, so neighbouring layers cross.
    /// </summary>
    private void BuildTower(int loop)
    {
        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = Vector3.zero;
        Vector3 pos3 = Vector3.zero;

        if (loop % 2 == 0)
        {
            pos1 = new Vector3(0, 0.15f, -0.5f);
            pos2 = new Vector3(0, 0.15f, 0f);
            pos3 = new Vector3(0, 0.15f, 0.5f);

            Instantiate(stickPrefab, pos1 + Vector3.up * loop * 0.3f, Quaternion.identity, parent);
            Instantiate(stickPrefab, pos2 + Vector3.up * loop * 0.3f, Quaternion.identity, parent);
            Instantiate(stickPrefab, pos3 + Vector3.up * loop * 0.3f, Quaternion.identity, parent);
        }
        else
        {
            pos1 = new Vector3(-0.5f, 0.15f, 0f);
            pos2 = new Vector3(0, 0.15f, 0f);
            pos3 = new Vector3(0.5f, 0.15f, 0f);

            Instantiate(stickPrefab, pos1 + Vector3.up * loop * 0.3f, Quaternion.AngleAxis(90, Vector3.up), parent);
            Instantiate(stickPrefab, pos2 + Vector3.up * loop * 0.3f, Quaternion.AngleAxis(90, Vector3.up), parent);
            Instantiate(stickPrefab, pos3 + Vector3.up * loop * 0.3f, Quaternion.AngleAxis(90, Vector3.up), parent);
        }
    }
}
