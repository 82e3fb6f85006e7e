/*
 * Shows a particle burst where the screen is touched. Start makes five particle systems from a
 * Resources prefab: the first keeps the prefab colour, and the others are green, cyan, yellow and
 * white. In the editor, holding the left mouse button emits from the first one every frame. On
 * devices each new touch gets an effect from GetNewEffect, stored in _effectDic by finger id, so
 * moves keep one colour until the finger lifts.
 */
using System.Collections.Generic;
using UnityEngine;

public class TapEffectController : MonoBehaviour
{
    public Camera effectCamera;

    ParticleSystem[] tapEffects = new ParticleSystem[5];

    Dictionary<int, ParticleSystem> _effectDic = new Dictionary<int, ParticleSystem>();

    // Use this for initialization
    void Start ()
    {
        var num = tapEffects.Length;

        for (int i = 0; i < num; i++)
        {
            var prefab = (GameObject)Resources.Load("TapEffectParticlePrefab");
            tapEffects[i] = Instantiate(prefab).GetComponent<ParticleSystem>();

            if (transform.parent != null)
            {
                // The effects join this object's parent when it has one; otherwise they stay at
                // the scene root.
                tapEffects[i].transform.parent = transform.parent;
            }
            
            var main = tapEffects[i].main;

            switch (i)
            {
                case 1:
                    main.startColor = new Color(0, 1, 0); // 緑
                    break;

                case 2:
                    main.startColor = new Color(0, 1, 1); // シアン
                    break;

                case 3:
                    main.startColor = new Color(1, 1, 0); // 黄
                    break;

                case 4:
                    main.startColor = new Color(1, 1, 1); // 白
                    break;
                default:
                    break;
            }
        }
    }

    void Update()
    {
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
            {
                MakeParticle(tapEffects[0], Input.mousePosition);
            }
        }
        else
        {
            foreach (var touch in Input.touches)
            {
                if(touch.phase == TouchPhase.Began)
                {
                    var particle = GetNewEffect();
                    _effectDic[touch.fingerId] = particle;
                    MakeParticle(particle, touch.position);
                }
                else if(touch.phase == TouchPhase.Moved)
                {
                    if(_effectDic.ContainsKey(touch.fingerId))
                    {
                        var particle = _effectDic[touch.fingerId];
                        MakeParticle(particle, touch.position);
                    }
                }
                else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (_effectDic.ContainsKey(touch.fingerId))
                    {
                        _effectDic.Remove(touch.fingerId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands out the lowest-numbered effect that no current finger holds, and once five fingers
    /// already hold effects, a new touch shares the white one. For example, fingers on effects 0
    /// and 1 give a count of 2 and a scan with no free slot, so index 2 is returned. If the finger
    /// on 0 lifts, the count is 1 and index 0 is free again.
    /// </summary>
    ParticleSystem GetNewEffect()
    {
        var count = _effectDic.Count;

        if(count > 4)
        {
            return tapEffects[4];
        }
        else
        {
            // The first effect that no finger still down holds.
            for (int i = 0; i < count; i++)
            {
                if (!_effectDic.ContainsValue(tapEffects[i])) return tapEffects[i];
            }
            return tapEffects[count];
        }
    }

    void MakeParticle(ParticleSystem tapEffect, Vector3 mousePosition)
    {
        // For ScreenToWorldPoint, z is the distance in front of the camera, so particles appear 10
        // units away.
        mousePosition.z = 10;
        var worldPos = effectCamera.ScreenToWorldPoint(mousePosition);

        tapEffect.transform.position = worldPos;
        tapEffect.Emit(1);
    }
}
