/*
 * While it is enabled, the magnet steers every ResourcePoint that exists at that moment toward the
 * parent player's jaw center, and it clears their target when it is disabled. Points that touch
 * its trigger are credited to the player.
 */
using UnityEngine;

namespace Spore2D
{

    public class Magnet : MonoBehaviour
    {

        private PlayerController player;

        // Use this for initialization
        private void Awake()
        {
            // The player is looked up among the parents, so the magnet has to sit under a
            // PlayerController.
            player = GetComponentInParent<PlayerController>();

        }

        private void OnEnable()
        {
            Debug.Log("Enable magnet !!!");
            // Only points that exist now are redirected. Points that spawn later set moveTo
            // themselves in Activate, and only when ability 1 is the saved ability.
            ResourcePoint[] resource = FindObjectsOfType<ResourcePoint>();

            foreach(ResourcePoint point in resource)
            {
                point.moveTo = player.jawCenter;
            }
        }

        private void OnDisable()
        {
            Debug.Log("Disable magnet !!!");
            ResourcePoint[] resource = FindObjectsOfType<ResourcePoint>();

            foreach (ResourcePoint point in resource)
            {
                point.moveTo = null;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("ResourcePoint"))
            {
                // Credits the pack through the same method the player uses when a point touches it
                // directly.
                player.AddResourcePack(other.GetComponent<ResourcePoint>().type);
            }
        }
    }
}
