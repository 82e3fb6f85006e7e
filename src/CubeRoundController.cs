using UnityEngine;

/// <summary>
/// Moves a cube round a circle of radius pathRadius that passes through where it stood. Every cube
/// turns by the same angle each frame, so each ring moves as one and keeps its shape.
/// </summary>
public class CubeRoundController : MonoBehaviour
{
    public bool pause = true;
    public float pathRadius = 1;
    public bool lovorotation = true;

    private const float DegreesPerSecond = 45f;
    private float angle;

    void Update()
    {
        if (pause) return;

        var step = DegreesPerSecond * Time.deltaTime;
        var from = angle * Mathf.Deg2Rad;
        angle += step;
        var to = angle * Mathf.Deg2Rad;

        // Only the step is added, so a push from a ball or a hand is kept.
        transform.position += new Vector3(Mathf.Cos(to) - Mathf.Cos(from), 0, Mathf.Sin(to) - Mathf.Sin(from)) * pathRadius;

        if (lovorotation)
        {
            transform.Rotate(new Vector3(0, -step, 0));
        }
    }
}
