/*
 * Follows the player with a dead zone: the camera moves only when the player is more than
 * maxDistanceX or maxDistanceY away on an axis. It then eases toward the player's x and y while
 * keeping its own z. If the player is not found at Start, it is looked up through GameController
 * each frame.
 */
using UnityEngine;

namespace Spore2D
{
    public class CameraController : MonoBehaviour
    {
        Transform player;
        [SerializeField]
        private float maxDistanceX=15.0f;
        [SerializeField]
        private float maxDistanceY = 12.0f;
        [SerializeField]
        private float speed=1.0f;

        void Start()
        {
            var p = FindObjectOfType<PlayerController>();
            if (p != null)
            {
                player = p.transform;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (player == null)
            {
                if (GameController.instance == null || GameController.instance.GetPlayer() == null)
                {
                    return;
                }
                player = GameController.instance.GetPlayer().transform;
            }
            if (player == null)
            {
                return;
            }
            if (Mathf.Abs(transform.position.x - player.position.x) > maxDistanceX|| Mathf.Abs(transform.position.y - player.position.y) > maxDistanceY)
            {
                // Lerp by deltaTime * speed closes a fraction of the gap each frame (about 1/60 at
                // speed 1 and 60 fps), and movement stops once the player is back inside the dead
                // zone.
                transform.position = Vector3.Lerp(transform.position, new Vector3(player.position.x,player.position.y,transform.position.z), Time.deltaTime*speed);
            }
        }
    }
}
