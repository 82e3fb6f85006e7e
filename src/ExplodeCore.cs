/*
 * Explodes a target that lies inside the play box. It spawns clutter and smoke particle prefabs at
 * the target's position, schedules each for despawn after a delay of 5, and then shatters the
 * target through CollideCore.Execute.
 */
using UnityEngine;

public class ExplodeCore : MonoBehaviour
{

	public static void Execute(Transform target){
		Vector3 pos = target.position;
		// A target outside the box is left untouched here: no particles are spawned and nothing is
		// destroyed.
		if (CollideCore.IsInvalidPos (pos)) {
			return;
		}
		GameObject clutterPrefab = (GameObject)Resources.Load("Particles_Clutter");
		GameObject smokePrefab = (GameObject)Resources.Load("Particles_Smoke");
		GameObject clutter = TrashMan.spawn(clutterPrefab,target.position,Quaternion.identity);
		TrashMan.despawnAfterDelay (clutter, 5);
		GameObject smoke = TrashMan.spawn (smokePrefab,target.position,Quaternion.identity);
		TrashMan.despawnAfterDelay (smoke, 5);
		CollideCore.Execute (target);
	}
}
