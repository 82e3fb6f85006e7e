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
		GameObject er = (GameObject)Resources.Load("Particles_Clutter");
		GameObject sr = (GameObject)Resources.Load("Particles_Smoke");
		GameObject trans = TrashMan.spawn(er,target.position,Quaternion.identity);
		TrashMan.despawnAfterDelay (trans, 5);
		GameObject trans2 = TrashMan.spawn (sr,target.position,Quaternion.identity);
		TrashMan.despawnAfterDelay (trans2, 5);
		CollideCore.Execute (target);
	}
}
