/*
 * Moves a projectile straight along its local up at a fixed speed until it hits something or its
 * lifetime ends. Its first trigger contact, other than the player or jaws, damages an enemy
 * BotController if one was hit. The bullet then goes inert: it stops its particles, hides its
 * sprite and is destroyed five seconds later.
 */
using UnityEngine;

namespace Spore2D
{
    public class Bullet : MonoBehaviour
    {
        [SerializeField]
        private float damage=40.0f;
        [SerializeField]
        private float lifeTime=5.0f;
        [SerializeField]
        private float speed=10.0f;
        /// <summary>
        /// Set on the first hit, so later contacts and movement are ignored.
        /// </summary>
        private bool isDestroyed;

        private void Start()
        {
            Destroy(gameObject, lifeTime);
        }

        private void Update()
        {
            if (isDestroyed)
            {
                return;
            }
            // Aiming 100 units ahead along transform.up gives a straight move of speed * deltaTime
            // per frame.
            transform.position = Vector3.MoveTowards(transform.position,transform.position+transform.up*100.0f,speed*Time.deltaTime);
            
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (isDestroyed)
            {
                return;
            }

            if (other.CompareTag("Player") || other.CompareTag("Jaws"))
            {
                return;
            }
            if (other.CompareTag("Enemy"))
            {
                var d = other.GetComponent<BotController>();
                if (d != null)
                {
                    d.TakeDamage(damage);
                }
            }
            
            isDestroyed = true;
            GetComponentInChildren<ParticleSystem>().Stop();
            GetComponent<SpriteRenderer>().enabled = false;
            Destroy(gameObject, 5);
        }
    }
}
