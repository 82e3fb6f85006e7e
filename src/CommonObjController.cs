/*
 * Removes objects that fall below y = -3. Respawn-tagged ones go to TrashMan.despawn; others fade
 * through MeshFader.MyDestroy, or are destroyed when they have no fader.
 */
using UnityEngine;
using MEC;

public class CommonObjController : MonoBehaviour
{
    void Update()
    {
        if (transform.position.y < -3.0f)
        {
            if (tag == "Respawn")
                TrashMan.despawn(gameObject);
            else
            {
                var fader = GetComponent<MeshFader>();
                if (fader == null)
                    Destroy(gameObject);
                else
                    fader.MyDestroy();
            }
        }
    }
}
