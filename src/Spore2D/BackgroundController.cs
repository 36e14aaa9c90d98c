/*
 * Keeps a tiled background around the camera. Start lays out an 11 by 11 grid of tile copies. Each
 * frame the camera's visible corners are compared with the positions of the outer tiles. When a
 * view edge comes within one step of the grid edge, the whole grid moves one step that way and the
 * bounds are recomputed from the corner tiles.
 */
using UnityEngine;

namespace Spore2D
{
    public class BackgroundController : MonoBehaviour
    {
        [SerializeField]
        GameObject tilePrefab;

        GameObject[,] tiles;

        Camera cam;

        private const float stepPos = 10.24f;

        float minX;
        float maxX;

        float minY;
        float maxY;

        // Use this for initialization
        void Start()
        {
            cam = Camera.main;

            tiles = new GameObject[11, 11];
            // Indices -5..5 centre the grid on the origin, so tile centres span -51.2 to 51.2 on
            // each axis.
            for (int i = -5; i < 6; i++)
            {
                for (int j = -5; j < 6; j++)
                {
                    tiles[i + 5, j + 5] = Instantiate(tilePrefab);
                    tiles[i + 5, j + 5].SetActive(true);
                    tiles[i + 5, j + 5].transform.parent = transform;
                    tiles[i + 5,j+5].transform.position = new Vector3(i*stepPos, j*stepPos, 0);
                }
            }

            minX = tiles[0, 0].transform.position.x;
            maxX = tiles[10,10].transform.position.x;
            minY = tiles[0, 0].transform.position.y;
            maxY = tiles[10, 10].transform.position.y;

        }


        // Update is called once per frame
        void Update()
        {
            // The first point is the view's largest-x, largest-y corner and the second its
            // smallest corner.
            Vector3 bottomRight = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            Vector3 topLeft = cam.ScreenToWorldPoint(new Vector3(0, 0, 0));

            // Example: with maxX at 51.2 the grid shifts right once the view's right edge passes
            // 40.96, moving tile centres to -40.96..61.44. Each check moves at most one step per
            // frame.
            if(bottomRight.x>maxX - stepPos)
            {
                ShiftAll(Vector3.right);
            }

            if (topLeft.x < minX + stepPos)
            {
                ShiftAll(Vector3.left);
            }

            if (bottomRight.y > maxY - stepPos)
            {
                ShiftAll(Vector3.up);
            }

            if (topLeft.y < minY + stepPos)
            {
                ShiftAll(Vector3.down);
            }
        }

        /// <summary>
        /// Only positions change, so tiles[0,0] stays the minimum corner and tiles[10,10] the
        /// maximum.
        /// </summary>
        void ShiftAll(Vector3 dir)
        {
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 11; j++)
                {
                    tiles[i, j].transform.position += dir * stepPos;
                }
            }
            minX = tiles[0, 0].transform.position.x;
            maxX = tiles[10, 10].transform.position.x;
            minY = tiles[0, 0].transform.position.y;
            maxY = tiles[10, 10].transform.position.y;
        }
    }
}
