/*
 * Shows one panel and gives its button the activated sprite, starting with panel 0 on Awake;
 * panels pair with button images by the same index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Spore2D.GUI
{
	public class ShopTopPanelSwitcher : MonoBehaviour
	{
		public Image[] buttonsImages;
		public GameObject[] panels;
		public Sprite activatedImage;
		public Sprite notActivatedImage;

		void Awake ()
		{
			SelectPanel (0);
		}
		public void SelectPanel (int id)
		{
			for (int i = 0; i < buttonsImages.Length; i++) {
				panels [i].SetActive (false);
				buttonsImages [i].sprite = notActivatedImage;
			}

			panels [id].SetActive (true);
			buttonsImages [id].sprite = activatedImage;
		}
	}
}
