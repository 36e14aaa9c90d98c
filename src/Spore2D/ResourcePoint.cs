/*
 * A collectible that stays inert for destroyTime after it spawns, then enables its collider and,
 * if ability 1 is saved, homes in on the player's jaw center. A touch from Jaws or Magnet shrinks
 * it over destroyTime and then removes it, and isDestroyed makes any later touch do nothing.
 */
using UnityEngine;
using DG.Tweening;

namespace Spore2D
{
    public enum ResourceType { Evolution, Food }
    public class ResourcePoint : MonoBehaviour
    {
        public ResourceType type;

        [SerializeField]
        private float destroyTime = 0.5f;
        public bool isDestroyed;

        [HideInInspector]
        public Transform moveTo;

        private Rigidbody2D body;
        // Use this for initialization
        void Awake()
        {
            // It starts out destroyed with its collider off, so nothing can collect it during the
            // spawn delay.
            isDestroyed = true;
            GetComponent<CircleCollider2D>().enabled = false;


            body = GetComponent<Rigidbody2D>();
            Invoke("Activate", destroyTime);

        }

        private void Activate()
        {
            isDestroyed = false;
            GetComponent<CircleCollider2D>().enabled = true;
            int abilityIndex = PlayerPrefs.GetInt("currentAbilityId", -1);
            // The ability is read from saved settings rather than from a live player.
            // Magnet.OnEnable handles the points that already exist.
            if(abilityIndex == 1)
            {
                PlayerController player = FindObjectOfType<PlayerController>();
                if (player != null)
                    moveTo = player.jawCenter;
            }
        }

        // Moves on the physics step, as the fixed step in its speed assumes.
        private void FixedUpdate()
        {
            if (moveTo == null)
                return;

            float distance = Vector3.Distance(moveTo.position, transform.position);
            // It is pulled only within 50 units, stops once inside 1 unit, and moves at 5 units
            // per second.
            if (distance < 50 && distance >= 1)
                body.MovePosition(Vector3.MoveTowards(transform.position, moveTo.position, Time.fixedDeltaTime * 5f));
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (isDestroyed)
                return;


            if (other.CompareTag("Jaws") || other.CompareTag("Magnet"))
            {
                isDestroyed = true;
                GetComponent<CircleCollider2D>().enabled = false;

                transform.DOScale(0, destroyTime);
                // Die is delayed to match the shrink tween, so the object is removed just as it
                // reaches scale 0.
                Invoke("Die", destroyTime);
            }
        }

        private void Die()
        {
            if (GameController.instance != null)
                GameController.instance.DestroyObject(gameObject);
            else
                Destroy(gameObject);
        }
    }
}
