/*
 * Plays a glass or rock sound and runs CollideCore.Execute on this object when it hits something
 * hard enough.
 */
using UnityEngine;
using matnesis.TeaTime;

public class GlassController : MonoBehaviour
{
    public bool isRock;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        var magnitude = col.relativeVelocity.magnitude;


        // Floor impacts trigger above a relative speed of 0.5, while hits on anything else need
        // more than 5.
        if (col.gameObject.tag == "Floor")
        {
            if (magnitude > 0.5f) 
            {
                SoundManager.Play(isRock?SoundManager.SEClip.ROCK: SoundManager.SEClip.GLASS);
                CollideCore.Execute(gameObject.transform);
            }
        }
        else
        {
            if (magnitude > 5)
            {
                SoundManager.Play(isRock ? SoundManager.SEClip.ROCK : SoundManager.SEClip.GLASS);
                CollideCore.Execute(gameObject.transform);
            }
        }

    }
}
