using UnityEngine;
using TMPro;
using EaseTools;
using matnesis.TeaTime;

public class IceController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Only floor hits count here; an ice block breaks when it meets the floor at a relative speed
    /// above 0.75.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Floor")
        {
            var magnitude = col.relativeVelocity.magnitude;
            if (magnitude > 0.75f)
            {
                SoundManager.Play(SoundManager.SEClip.ICE);
                CollideCore.Execute(gameObject.transform);
            }
        }
    }

}
