/*
 * Hides the assigned title object, for good, once this body's linear or angular speed passes a
 * small limit or it hits something whose tag contains "Respawn".
 */
using UnityEngine;

public class HukidashiModelController : MonoBehaviour
{
    public GameObject poiTitles;

    private Rigidbody _rigidbody;

    private const float threshold = 0.1f;
    // Use this for initialization
    void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (poiTitles == null) { return; }
        // Speeds are vector magnitudes, so a velocity of (0.08, 0.08, 0) gives about 0.113 and
        // hides the titles.
        if (_rigidbody.velocity.magnitude > threshold || _rigidbody.angularVelocity.magnitude > threshold)
        {
            poiTitles.SetActive(false);
        }
    }

    private void OnCollisionEnter(Collision colOther)
    {
        if (poiTitles == null) { return; }
        // Contains matches a substring, so a tag like "RespawnZone" also counts.
        if (colOther.gameObject.tag.Contains("Respawn"))
        {
            poiTitles.SetActive(false);
        }
    }
}
