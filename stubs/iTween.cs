// Small working replacement for iTween (asset-store code), written from its callers: Hash, and PunchScale,
// which punches the local scale by x and y and lets it settle back within time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 rest, amount;
    float duration, elapsed;
    bool punching;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        if (!tween.punching) tween.rest = target.transform.localScale;
        tween.amount = new Vector3(Value(args, "x"), Value(args, "y"), Value(args, "z"));
        tween.duration = Value(args, "time");
        tween.elapsed = 0;
        tween.punching = true;
    }

    static float Value(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;

    void Update()
    {
        if (!punching) return;
        elapsed += Time.deltaTime;
        var k = elapsed / duration;
        if (k >= 1)
        {
            transform.localScale = rest;
            punching = false;
            return;
        }
        // A damped swing: out by the amount, back through the rest scale, settled at the end.
        transform.localScale = rest + amount * (Mathf.Sin(k * Mathf.PI * 4) * (1 - k));
    }
}
