/*
 * Rewards a shot that hits the bear: on the first collision with an object whose tag contains
 * "Respawn", it grants balls through RewardController when PlayData.NoAds is set or shows the ads
 * message otherwise, emits one heart bubble at its position and destroys itself one second later.
 */
using UnityEngine;

public class BearController : MonoBehaviour {

    RewardController rewardController;
    ParticleSystem bubblesParticle;
    /// <summary>
    /// Latched on the first qualifying hit so the reward is granted once even if more collisions
    /// arrive before destruction.
    /// </summary>
    bool isCollideHit = false;

    // Start is called before the first frame update
    void Start () {
        // Found by name; without it a hit still emits bubbles and destroys the bear but grants
        // nothing.
        GameObject rewardControllerObj = GameObject.Find ("RewardController");
        if (rewardControllerObj != null) {
            rewardController = rewardControllerObj.GetComponent<RewardController> ();
        }

        GameObject bubblesObj = GameObject.Find ("HeartBubbles");
        if (bubblesObj != null) {
            bubblesParticle = bubblesObj.GetComponent<ParticleSystem> ();
        }
    }

    // Update is called once per frame
    void Update () {

    }

    public void OnCollisionEnter (Collision colOther) {
        if (isCollideHit) {
            return;
        }
        
        if (colOther.gameObject.tag.Contains ("Respawn")) {
            isCollideHit = true;
            if (rewardController != null) {
                if (PlayData.NoAds) {
                    rewardController.BallsIncreaseResult(false, 50, 25);
                }
                else {
                    rewardController.ShowAdsMessage (true);
                }
            }

            // The bubbles show only where the scene has a HeartBubbles object.
            if (bubblesParticle != null) {
                bubblesParticle.transform.position = this.transform.position;
                bubblesParticle.Emit (1);
            }
            Destroy (this.gameObject, 1f);
        }
    }
}
