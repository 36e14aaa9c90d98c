using UnityEngine;
using UnityEngine.UI;

namespace Spore2D.GUI
{
	/// <summary>
	/// Shop item.
	/// </summary>
	public class ShopItem : MonoBehaviour
	{
		/// <summary>
		/// The type of item.
		/// </summary>
		public ItemType type;
		/// <summary>
		/// The item identifier.
		/// </summary>
		public int id;
		/// <summary>
		/// The price.
		/// </summary>
		public int price;
		/// <summary>
		/// check if reward video is required
		/// </summary>
		public bool isRewarded;
		/// <summary>
		/// The price text.
		/// </summary>
		[SerializeField]
		private Text priceText;
		/// <summary>
		/// Label shown instead of the price for video-unlocked items. It may be unassigned, so each
		/// use checks for null.
		/// </summary>
		[SerializeField]
		private Text priceTextRewarded;
		/// <summary>
		/// The image.
		/// </summary>
		[SerializeField]
		private Image image;
		/// <summary>
		/// The new icon prefab.
		/// </summary>
		[SerializeField]
		private GameObject iconNewPrefab;
		/// <summary>
		/// The new icon.
		/// </summary>
		private GameObject iconNew;

		/// <summary>
		/// Raised after any part is equipped. ShopController rebuilds the preview from it.
		/// </summary>
		public static System.Action OnSelect = () => {}; 
		/// <summary>
		/// Raised after a money purchase, but not for rewarded unlocks or re-selection.
		/// </summary>
		public static System.Action<ShopItem> OnBuy = (s) => {}; 

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			Button itemButton = GetComponent<Button> ();
			itemButton.onClick.AddListener (OnBuySelect);
			CreateIconNew ();
			Init ();
		}
		/// <summary>
		/// Creates the icon new.
		/// </summary>
		void CreateIconNew ()
		{
			// Init can run before Start, because ShopController calls it, so this guard keeps the
			// badge from being created twice.
			if (iconNew != null) {
				return;
			}
			iconNew = Instantiate (iconNewPrefab);
			iconNew.transform.SetParent (transform);
			// This places the "new" badge 160 units right of the item's centre, in the parent's
			// local space.
			iconNew.transform.localPosition = new Vector3 (160, 0, 0);
			iconNew.transform.localScale = Vector3.one;
		}
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy ()
		{
			Button itemButton = GetComponent<Button> ();
			itemButton.onClick.RemoveListener (OnBuySelect);
		}
		/// <summary>
		/// Sets the image.
		/// </summary>
		public void SetImage (Sprite icon)
		{
			image.sprite = icon;
		}
		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init ()
		{
			CreateIconNew ();
			// A price of 0 marks a starter part. On first init it is recorded as purchased and
			// equipped, and later inits leave the selection alone.
			if (price == 0) {
				// i.e. free body item, then init it on start
				if (PlayerPrefs.GetInt ("PurchasedItem_" + type + id, 0) == 0) {
					PlayerPrefs.SetInt ("PurchasedItem_" + type + id, 1);
					Select ();
				}
			}

			bool isPurchased = PlayerPrefs.GetInt ("PurchasedItem_" + type + id, 0) == 1;
			// The item is purchasable when it is not owned and the money covers the price. Equal
			// money counts as enough.
			bool canPurchase = !isPurchased && !(price > PlayerPrefs.GetInt ("%MONEY%", 0));
			priceText.gameObject.SetActive (true);

			if (priceTextRewarded != null)
				priceTextRewarded.gameObject.SetActive (false);

			if (isRewarded) {
				// unlocking using rewarded video, i.e. no need to get enough money
				canPurchase = true;
				priceText.gameObject.SetActive (false);

				if (priceTextRewarded != null)
					priceTextRewarded.gameObject.SetActive (true);
			}

			// The badge is set from canPurchase first. A purchased item then forces the badge and
			// both labels off.
			iconNew.SetActive (canPurchase);
			priceText.text = price.ToString ();
			if (isPurchased) {
				iconNew.SetActive (false);
				priceText.gameObject.SetActive (false);

				if (priceTextRewarded != null)
					priceTextRewarded.gameObject.SetActive (false);
			}
		}
		/// <summary>
		/// Raises the buy select event.
		/// </summary>
		public void OnBuySelect ()
		{
			// An owned item is simply equipped. An unowned one goes through the video path or the
			// money path.
			bool isPurchased = PlayerPrefs.GetInt ("PurchasedItem_" + type + id, 0) == 1;
			if (isPurchased) {
				Select ();
			} else {
				if (isRewarded) {
					// The video flow handles the unlock elsewhere. It returns before Init, so the
					// labels refresh later.
					GetComponent<GBNHZbtnReward> ().ShowRewardedVideo ();
					return;
				}
				int money = PlayerPrefs.GetInt ("%MONEY%", 0);
				if (money < price) {
					BraroLia.LANRIDOREventManager.TriggerEvent (BraroLia.LANRIDOREvent.NO_MONEY);
					return;
				}
				// Ownership is written before money is deducted. Both come from the same money
				// read, so the new balance is money minus price.
				PlayerPrefs.SetInt ("PurchasedItem_" + type + id, 1);
				PlayerPrefs.SetInt ("%MONEY%", money - price);

				GameSoundController.instance.PlaySound ("shopBuy");

				// show interstitial
				GBNHZshow.Instance.Show("buyitem");

				OnBuy (this);

				Select ();
			}
			// Refreshes the badge and labels after any outcome except the early returns.
			Init ();
		}
		/// <summary>
		/// Select this instance.
		/// </summary>
		void Select ()
		{
			// Each part type is stored under its own stat key. These are the same keys
			// ShopController and GameGUI read.
			if (type == ItemType.Weapon) {
				PlayerPrefs.SetInt ("currentAbilityId", id);
			} else if (type == ItemType.Armor) {
				PlayerPrefs.SetInt ("currentHealthLevel", id);
			} else if (type == ItemType.Jaw) {
				PlayerPrefs.SetInt ("currentDamageLevel", id);
			} else if (type == ItemType.Wing) {
				PlayerPrefs.SetInt ("currentRotateSpeedLevel", id);
			} else if (type == ItemType.Tail) {
				PlayerPrefs.SetInt ("currentMoveSpeedLevel", id);
			}

			OnSelect ();
		}
	}
}
