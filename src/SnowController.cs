using UnityEngine;

public class SnowController : MonoBehaviour
{
    public bool isStained;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    void OnCollisionEnter(Collision col)
    {
        var speed = col.relativeVelocity.magnitude;

        if (speed > 2f)
        {
            // SE
            SoundManager.Play(isStained ? SoundManager.SEClip.STAINED : SoundManager.SEClip.SNOW);

            // 衝突
            CollideCore.Execute(this.gameObject.transform);
        }
    }
}
