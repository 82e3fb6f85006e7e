/*
 * Builds a fixed three-layer structure under the "Blocks" object, one layer about every 0.1 s.
 * Update counts time and calls BuildTower with layer index 0, 1 and 2, then stops once loop
 * reaches height. Layer 0 lays cubes, layer 1 stands cylinders on five of them, and layer 2 puts
 * statues and a sphere above.
 */
using UnityEngine;

public class RemainsGenerator : MonoBehaviour
{
	public Transform cubePrefab;
	public Transform cylinderPrefab;
	public Transform spherePrefab;
	public Transform statuePrefab;
	float delta;
	float span = 0.1f;
	int loop = 0;
	int height = 3;
	private Transform parent;

	void Start()
	{
		parent = GameObject.Find("Blocks").transform;
	}

	void Update()
	{
		// height is 3, so BuildTower runs for layers 0, 1 and 2 only.
		if (loop >= height)
		{
			return;
		}

		delta += Time.deltaTime;
		if (delta > span)
		{
			// Resetting delta to zero drops the overshoot, so spacing is 0.1 s plus up to one
			// frame.
			delta = 0f;
			BuildTower(loop);
			loop++;
		}
	}

	void BuildTower(int loop)
	{
		if (loop == 0)
		{
			for (int i = 0; i < 8; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					// Skips the middle 2x2 (i and j of 3 or 4), leaving 60 cubes at x and z from
					// -3.5 to 3.5.
					if (i >= 3 && i <= 4 && j >= 3 && j <= 4)
					{
						continue;
					}

					var pos = new Vector3(i - 3.5f, 0.5f, j - 3.5f);
					Instantiate(cubePrefab, pos, Quaternion.identity, parent);
				}
			}

			var cubePos = new Vector3(-4.5f, 0.5f, -4.5f);
			Instantiate(cubePrefab, cubePos, Quaternion.identity, parent);
			cubePos = new Vector3(4.5f, 0.5f, -4.5f);
			Instantiate(cubePrefab, cubePos, Quaternion.identity, parent);
			cubePos = new Vector3(-4.5f, 0.5f, 4.5f);
			Instantiate(cubePrefab, cubePos, Quaternion.identity, parent);
			cubePos = new Vector3(4.5f, 0.5f, 4.5f);
			Instantiate(cubePrefab, cubePos, Quaternion.identity, parent);

			// This center cube sits in the middle of the skipped 2x2 gap, alongside the four
			// corner cubes at ±4.5.
			cubePos = new Vector3(0f, 0.5f, 0f);
			Instantiate(cubePrefab, cubePos, Quaternion.identity, parent);
		}
		else if (loop == 1)
		{
			float cubeHeight = loop * 1f;
			// With loop 1, cubeHeight is 1 and cylinderHeight is 1, placing cylinders over the
			// four corner cubes and the center cube.
			float cylinderHeight = cubeHeight * 2 - 1f;
			var pos2 = new Vector3(-4.5f, cylinderHeight, -4.5f);
			Instantiate(cylinderPrefab, pos2, Quaternion.identity, parent);
			pos2 = new Vector3(4.5f, cylinderHeight, -4.5f);
			Instantiate(cylinderPrefab, pos2, Quaternion.identity, parent);
			pos2 = new Vector3(-4.5f, cylinderHeight, 4.5f);
			Instantiate(cylinderPrefab, pos2, Quaternion.identity, parent);
			pos2 = new Vector3(4.5f, cylinderHeight, 4.5f);
			Instantiate(cylinderPrefab, pos2, Quaternion.identity, parent);

			pos2 = new Vector3(0f, cylinderHeight, 0f);
			Instantiate(cylinderPrefab, pos2, Quaternion.identity, parent);
		}
		else if (loop == 2)
		{
			// さらに上に、像4つと球1つ
			float sphereHeight = 4f;
			float upperHeight = 3.1f;//3.1f には調整済み

			var pos = new Vector3(-4.5f, upperHeight, -4.5f);
			// Each corner statue faces a different way around Y: 45, -45, 135 and -135 degrees.
			var rot = Quaternion.AngleAxis(45f, Vector3.up);
			Instantiate(statuePrefab, pos, rot, parent);
			pos = new Vector3(4.5f, upperHeight, -4.5f);
			rot = Quaternion.AngleAxis(-45f, Vector3.up);
			Instantiate(statuePrefab, pos, rot, parent);
			pos = new Vector3(-4.5f, upperHeight, 4.5f);
			rot = Quaternion.AngleAxis(135f, Vector3.up);
			Instantiate(statuePrefab, pos, rot, parent);
			pos = new Vector3(4.5f, upperHeight, 4.5f);
			rot = Quaternion.AngleAxis(-135f, Vector3.up);
			Instantiate(statuePrefab, pos, rot, parent);

			var spherePos = new Vector3(0f, sphereHeight, 0f);
			Instantiate(spherePrefab, spherePos, Quaternion.identity, parent);
		}
	}
}
