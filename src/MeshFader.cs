using UnityEngine;

/// <summary>
/// Fades a piece to transparent once its physics body comes to rest, then returns it to the pool.
/// </summary>
public class MeshFader : MonoBehaviour
{
	public bool FadeOut = true;

	float fadeTime = 3f;
	float delta;

	void Update()
	{
		if (FadeOut == false)
		{
			return;
		}
		// The fade only advances while the Rigidbody is asleep, so moving pieces stay fully
		// opaque.
		if (GetComponent<Rigidbody>().IsSleeping() == false)
		{
			return;
		}
		// The duration, 1.5 to 3 seconds, is drawn once, when the piece starts to fade.
		if (delta == 0f) fadeTime = Random.Range(1.5f, 3f);

		delta += UnityEngine.Time.deltaTime;

		var rend = GetComponent<Renderer>();

		var before = Color.white;
		var after = new Color(1f, 1f, 1f, 0f);
		// This assumes the material's shader supports alpha; otherwise the piece despawns without
		// a visible fade.
		rend.material.color = Color.Lerp(before, after, delta / fadeTime);

		if (delta > fadeTime)
		{
			MyDestroy();
		}
	}

	public void MyDestroy()
	{
		// The object goes back to the TrashMan pool instead of being destroyed; the fade starts
		// over when it is reused.
		delta = 0f;
		TrashMan.despawn(this.gameObject);
	}
}
