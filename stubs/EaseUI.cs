// Small working replacement for EaseTools.EaseUI (asset-store code), written from its callers: MoveIn and
// MoveOut ease the element between its place and below the bottom of the screen; ScaleIn grows it from
// nothing to its scale.
using UnityEngine;

namespace EaseTools
{
    public class EaseUI : MonoBehaviour
    {
        const float Duration = 0.3f;
        Vector3 home, scale, fromPosition, toPosition, fromScale, toScale;
        float elapsed = Duration;

        void Awake()
        {
            home = toPosition = transform.localPosition;
            scale = toScale = transform.localScale;
        }

        public void MoveIn() => Ease(home, toScale);

        public void MoveOut() => Ease(home + Vector3.down * Screen.height, toScale);

        public void ScaleIn()
        {
            transform.localScale = Vector3.zero;
            Ease(toPosition, scale);
        }

        void Ease(Vector3 position, Vector3 size)
        {
            fromPosition = transform.localPosition;
            fromScale = transform.localScale;
            toPosition = position;
            toScale = size;
            elapsed = 0;
        }

        void Update()
        {
            if (elapsed >= Duration) return;
            elapsed += Time.deltaTime;
            var k = Mathf.Clamp01(elapsed / Duration);
            k = 1 - (1 - k) * (1 - k);
            transform.localPosition = fromPosition + (toPosition - fromPosition) * k;
            transform.localScale = fromScale + (toScale - fromScale) * k;
        }
    }
}
