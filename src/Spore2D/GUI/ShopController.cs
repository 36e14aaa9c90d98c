using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spore2D.GUI {
	/// <summary>
	/// Shop controller.
	/// </summary>
	public class ShopController : MonoBehaviour
	{
		/// <summary>
		/// The money text.
		/// </summary>
		[SerializeField]
		private Text moneyText;
		/// <summary>
		/// The cheat button.
		/// </summary>
		[SerializeField]
		private GameObject cheatBtn;
		/// <summary>
		/// The reset button.
		/// </summary>
		[SerializeField]
		private GameObject resetBtn;
		/// <summary>
		/// The jaws type.
		/// </summary>
		[SerializeField]
		private Sprite[] jawsType;
		/// <summary>
		/// The wings image.
		/// </summary>
		[SerializeField]
		private Sprite[] wingsType;
		/// <summary>
		/// The armors image.
		/// </summary>
		[SerializeField]
		private Sprite[] armorsType;
		/// <summary>
		/// The tails image.
		/// </summary>
		[SerializeField]
		private Sprite[] tailsType;
		/// <summary>
		/// The weapons image.
		/// </summary>
		[SerializeField]
		private Sprite[] weaponsType;
		/// <summary>
		/// The preview images of jaws.
		/// </summary>
		[SerializeField]
		private Image[] jaws;
		/// <summary>
		/// The preview images of wings.
		/// </summary>
		[SerializeField]
		private Image[] wings;
		/// <summary>
		/// The preview images of armors.
		/// </summary>
		[SerializeField]
		private Image[] armors;
		/// <summary>
		/// The preview tail image.
		/// </summary>
		[SerializeField]
		private Image tail;
		/// <summary>
		/// The preview weapon image.
		/// </summary>
		[SerializeField]
		private Image weapon;
		/// <summary>
		/// The select lights.
		/// </summary>
		[SerializeField]
		private GameObject[] lights;
		/// <summary>
		/// Object on which the reward-video unlock is shown.
		/// </summary>
		[SerializeField]
		private GameObject rewardBtn;

		/// <summary>
		/// The cheapest item price.
		/// </summary>
		public static int cheapestItemPrice = 10000;

		/// <summary>
		/// The weapons.
		/// </summary>
		private List<GameObject> weapons = new List<GameObject>();
		/// <summary>
		/// The current weapon identifier.
		/// </summary>
		private int currentWeaponId;

		/// <summary>
		/// Raised before the shop deactivates itself. GameGUI and GameController listen for it to
		/// refresh the ability and the player.
		/// </summary>
		public static System.Action OnCloseShop = () => {};

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			if (cheatBtn != null) {
				cheatBtn.SetActive (false);
			}

			if (resetBtn != null) {
				resetBtn.SetActive (false);
			}

			ShopItem.OnSelect += UpdateBody;

			// Money text is refreshed whenever the UPDATE_GUI event fires, as well as on every
			// body update.
			BraroLia.LANRIDOREventManager.AddEventListener (BraroLia.LANRIDOREvent.UPDATE_GUI, UpdateMoney);

			// get all items
			ShopItem[] items = GetComponentsInChildren<ShopItem> (true);

			weapons.Clear ();
			foreach (ShopItem item in items) {
				// Init runs before SetImage so that free items are marked purchased and selected
				// before their icons are set.
				item.Init ();
				
				if (item.type == ItemType.Armor) {
					// Each item's id indexes the sprite array for its type, so every array must
					// cover all ids used by items of that type.
					item.SetImage (armorsType [item.id]);
				} else if (item.type == ItemType.Jaw) {
					item.SetImage (jawsType [item.id]);
				} else if (item.type == ItemType.Tail) {
					item.SetImage (tailsType [item.id]);
				} else if (item.type == ItemType.Wing) {
					item.SetImage (wingsType [item.id]);
				} else if (item.type == ItemType.Weapon) {
					item.SetImage (weaponsType [item.id]);
					// Weapon items are kept in child order, which is the order UpdateWeapons
					// scrolls through.
					weapons.Add (item.gameObject);
				}
			}

			OnSelectTab (0);

			UpdateBody ();
		}
		/// <summary>
		/// Raises the enable event.
		/// </summary>
		void OnEnable() {
			// The body preview is rebuilt every time the shop opens.
			Refresh ();
		}
		/// <summary>
		/// Refresh this instance.
		/// </summary>
		public void Refresh() {
			UpdateBody ();
		}
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy ()
		{
			ShopItem.OnSelect -= UpdateBody;

			BraroLia.LANRIDOREventManager.RemoveEventListener (BraroLia.LANRIDOREvent.UPDATE_GUI, UpdateMoney);
		}
		/// <summary>
		/// Raises the close event.
		/// </summary>
		public void OnClose ()
		{
			OnCloseShop ();
			gameObject.SetActive (false);
		}
		/// <summary>
		/// Raises the cheat event.
		/// </summary>
		public void OnCheat ()
		{
			PlayerPrefs.SetInt ("%MONEY%", PlayerPrefs.GetInt ("%MONEY%", 0) + 1000);
			UpdateMoney ();
		}
		/// <summary>
		/// Raises the reset event.
		/// </summary>
		public void OnReset ()
		{
			// This clears every PlayerPrefs key, including purchases, money, selections and
			// tutorial flags.
			PlayerPrefs.DeleteAll ();
			UpdateMoney ();
		}
		/// <summary>
		/// Updates the money.
		/// </summary>
		void UpdateMoney ()
		{
			moneyText.text = PlayerPrefs.GetInt ("%MONEY%", 0).ToString ();
		}
		/// <summary>
		/// Raises the select tab event.
		/// </summary>
		public void OnSelectTab (int index)
		{
			for (int i = 0; i < lights.Length; i++) {
				// Exactly one light is lit. An out-of-range index lights none.
				lights [i].SetActive (i == index);
			}
		}
		/// <summary>
		/// Raises the arrow up event.
		/// </summary>
		public void OnArrowUp ()
		{
			currentWeaponId++;
			// Clamped to 0..2. With three visible weapons at a time this allows five weapon
			// entries.
			if (currentWeaponId >= 2) {
				currentWeaponId = 2;
			}

			UpdateWeapons ();
		}
		/// <summary>
		/// Raises the arrow down event.
		/// </summary>
		public void OnArrowDown ()
		{
			currentWeaponId--;
			if (currentWeaponId < 0) {
				currentWeaponId = 0;
			}

			UpdateWeapons ();
		}
		/// <summary>
		/// Updates the weapons.
		/// </summary>
		void UpdateWeapons ()
		{
			for (int i = 0; i < weapons.Count; i++) {
				// Shows a window of three consecutive weapons, starting at currentWeaponId. For
				// example, id 1 shows weapons 1, 2 and 3.
				weapons [i].SetActive (i == currentWeaponId || i == currentWeaponId + 1 || i == currentWeaponId + 2);
			}
		}
		/// <summary>
		/// Updates the body.
		/// </summary>
		void UpdateBody ()
		{
			UpdateMoney ();

			// The defaults differ by part. Armor, wings and weapon default to -1, which hides
			// them. Tail and jaw default to 0, which means they always show a sprite.
			int armorType = PlayerPrefs.GetInt ("currentHealthLevel", -1);
			int tailType = PlayerPrefs.GetInt ("currentMoveSpeedLevel", 0);
			int wingType = PlayerPrefs.GetInt ("currentRotateSpeedLevel", -1);
			int jawType = PlayerPrefs.GetInt ("currentDamageLevel", 0);
			int weaponId = PlayerPrefs.GetInt ("currentAbilityId", -1);

			ShopItem[] items = GetComponentsInChildren<ShopItem> (true);
			// Find the cheapest item that is not purchased yet.
			bool isNotPurchasedExist = false;
			// This is a sentinel above any expected price. It is high enough that the evolve
			// button stays hidden when nothing is affordable.
			cheapestItemPrice = 1000000;
			foreach (ShopItem item in items) {
				item.Init ();
				// The purchase key is the enum name plus the id, for example
				// "PurchasedItem_Armor2".
				bool isPurchased = PlayerPrefs.GetInt ("PurchasedItem_" + item.type + item.id, 0) == 1;
				if (isPurchased) {
					continue;
				}

				// Only items at or below the current minimum pass this check. Ties also pass,
				// which leaves the price unchanged.
				if (cheapestItemPrice < item.price) {
					continue;
				}

				// Rewarded items are unlocked by video, not money, so they never set the evolve
				// threshold.
				if (item.isRewarded) {
					continue;
				}

				cheapestItemPrice = item.price;
				isNotPurchasedExist = true;
			}

			// If everything is bought or rewarded, the threshold stays at the sentinel.
			if (!isNotPurchasedExist) {
				cheapestItemPrice = 1000000;
			}

			foreach (Image jaw in jaws) {
				jaw.sprite = jawsType [jawType];
			}

			tail.sprite = tailsType [tailType];

			if (weaponId >= 0) {
				weapon.gameObject.SetActive (true);
				weapon.sprite = weaponsType [weaponId];
			} else {
				weapon.gameObject.SetActive (false);
			}

			foreach (Image wing in wings) {
				if (wingType < 0) {
					wing.gameObject.SetActive (false);
				} else {
					wing.gameObject.SetActive (true);
					wing.sprite = wingsType [wingType];
				}
			}

			foreach (Image armor in armors) {
				if (armorType < 0) {
					armor.gameObject.SetActive (false);
				} else {
					armor.gameObject.SetActive (true);
					armor.sprite = armorsType [armorType];
				}
			}
		}
	}
}
