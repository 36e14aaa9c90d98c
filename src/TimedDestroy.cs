/*
 * Destroys its game object delay seconds after Start, one second by default.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour
{
    public float delay = 1f;

    private void Start()
    {
        Destroy(gameObject, delay);
    }
}
