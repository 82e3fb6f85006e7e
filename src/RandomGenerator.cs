/*
 * Spawns one random block under the "Blocks" object each time Generate is called, with a random
 * shape and a material picked from the scene number; Start must run first to find the parent.
 */
using UnityEngine;

public class RandomGenerator : MonoBehaviour
{
	private Transform parent;

	void Start()
	{
		parent = GameObject.Find("Blocks").transform;
	}

	public void Generate()
	{
		// The upper bound is exclusive, so no is 0 to 8, one per shape.
		int no = Random.Range(0, 9);
		string shapeName = string.Empty;
		switch(no)
		{
			case 0:
				shapeName = "Brick";
				break;
			case 1:
				shapeName = "Cube";
				break;
			case 2:
				shapeName = "Cylinder";
				break;
			case 3:
				shapeName = "Domino";
				break;
			case 4:
				shapeName = "Jenga";
				break;
			case 5:
				shapeName = "Pin";
				break;
			case 6:
				shapeName = "Sphere";
				break;
			case 7:
				shapeName = "Statue";
				break;
			case 8:
				shapeName = "Stick";
				break;
		}
		// マテリアル
		var materialNo = PlayData.NowSceneNo % 6;
		string materialName = string.Empty;
		switch(materialNo)
		{
			case 1:
				materialName = "Wood";
				break;
			case 2:
				materialName = "Snow";
				break;
			case 3:
				materialName = "Ice";
				break;
			case 4:
				materialName = "Glass";
				break;
			case 5:
				materialName = "Stained";
				break;
			case 0:
				materialName = "Rock";
				break;
		}
		// Example: NowSceneNo 7 gives 7 % 6 = 1, "Wood"; with shape 4 the prefab is
		// Primitives/WoodJenga.
		var target = (GameObject)Resources.Load("Primitives/" + materialName + shapeName);
		int x = Random.Range(-4, 5);
		int z = Random.Range(-4, 5);
		// Drops at height 6 on a whole-number x and z from -4 to 4, turned 0 to 90 degrees around
		// Y.
		Instantiate(target, new Vector3(x, 6, z), Quaternion.AngleAxis(Random.Range(0f, 90f), Vector3.up), parent);
	}
}
