using UnityEngine;
using UnityEngine.UI;
using BraroLia.Localization;

namespace BraroLia
{
    /// <summary>
    /// One button of the level panel. MenuManager copies it for each level and sets its number and
    /// title; the button opens its own level.
    /// </summary>
    public class LevelButton : MonoBehaviour
    {
        public int levelNumber = 1;
        public Text textLevelNumber;
        public LANRIDORTextLocalizator title;
        public GameObject[] stars;
        public GameObject lockImage;


        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }


        void OnClick()
        {
            FindObjectOfType<MenuManager>().OnBtnLevel(levelNumber);
        }


        /// <summary>
        /// -1 shows the lock and makes the button not interactable; 0 and up show that many stars.
        /// </summary>
        public void SetStars(int n)
        {
            lockImage.SetActive(n < 0);
            GetComponent<Button>().interactable = n >= 0;
            for (int i = 0; i < stars.Length; i++)
                stars[i].SetActive(i < n);
        }
    }
}
