using UnityEngine;
using UnityEngine.SceneManagement;

namespace BraroLia
{
    /// <summary>
    /// Ends a run. Lose loads the active scene again, so the world is generated anew and the player
    /// comes back with its saved upgrades.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public void Lose()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
