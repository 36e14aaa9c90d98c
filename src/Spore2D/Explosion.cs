/*
 * Plays a growing, fading blast that damages enemies. Start scales the object up to 10 over
 * lifeTime, runs a fade coroutine, and destroys the object when lifeTime ends. Each enemy
 * BotController entering the trigger takes damage once per entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Spore2D
{
    public class Explosion : MonoBehaviour
    {
        [SerializeField]
        private float damage=500.0f;
        [SerializeField]
        private float lifeTime=3.0f;

        // Start is called before the first frame update
        void Start()
        {
            transform.DOScale(10.0f, lifeTime);
            StartCoroutine(Fade());
            Destroy(gameObject,lifeTime);
        }

        private IEnumerator Fade()
        {
            var image=GetComponent<SpriteRenderer>();
            // The sprite fades in over 0.2 s, holds until 0.5 s, then fades out over 2 s. With the
            // default 3 s lifetime, the fade ends at 2.5 s, before destruction.
            image.DOFade(1.0f, 0.2f);
            yield return new WaitForSeconds(0.5f);
            image.DOFade(0.0f, 2.0f);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Enemy"))
            {
                var d = other.GetComponent<BotController>();
                if (d != null)
                {
                    d.TakeDamage(damage);
                }
            }
        }

       
    }
}
