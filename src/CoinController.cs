using UnityEngine;

public class CoinController : MonoBehaviour {

    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        
    }

    void OnCollisionEnter(Collision col) {
        // Only impacts faster than 5 units per second play the sound, so resting contact stays
        // silent.
        float force = col.relativeVelocity.magnitude;
        if(force > 5f)
        {
            SoundManager.Play(SoundManager.SEClip.COIN);
        }
    }
}
