/*
 * A trail marker that fades in from transparent to half alpha over 0.3 s and shrinks toward 0.3
 * scale with an accelerating ease over lifeTime. It destroys itself when lifeTime ends.
 */
using UnityEngine;
using DG.Tweening;

namespace Spore2D
{

    public class TrailObject : MonoBehaviour
    {
        [SerializeField]
        private float lifeTime = 3f;

        private void Start()
        {
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            r.color = new Color(r.color.r, r.color.g, r.color.b, 0);

            r.DOFade(0.5f, 0.3f);
            transform.DOScale(0.3f, lifeTime).SetEase(Ease.InExpo);

            Invoke("Die", lifeTime);
        }

        private void Die()
        {
            Destroy(gameObject);
        }
    }
}
