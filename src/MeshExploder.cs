using UnityEngine;

/// <summary>
/// Triggers an explosion on the first object tagged Explodable that this object hits.
/// </summary>
public class MeshExploder : MonoBehaviour
{
	//unless I write it in the first collision, there are bobbles during the second collision
	bool isCollideHit;

	// TrashMan reuses the object; each throw from the pool counts its own first hit.
	void OnEnable()
	{
		isCollideHit = false;
	}

	void OnCollisionEnter(Collision colOther)
	{
		// Only the first hit counts. Further collisions are ignored so the same object never
		// explodes twice.
		if (isCollideHit)
		{
			return;
		}

		// Contains matches any tag that includes the word, not only an exact match.
		if (colOther.gameObject.tag.Contains("Explodable"))
		{
			isCollideHit = true;
			ExplodeCore.Execute(colOther.gameObject.transform);
		}
	}
}
