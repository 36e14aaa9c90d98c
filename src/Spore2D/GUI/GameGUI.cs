using UnityEngine;
using UnityEngine.UI;

namespace Spore2D.GUI
{
	/// <summary>
	/// Game GUI that shows player UI.
	/// </summary>
	public class GameGUI : MonoBehaviour
	{
		/// <summary>
		/// The health progress bar.
		/// </summary>
		[SerializeField]
		private Image healthProgress;
		/// <summary>
		/// The hungry progress bar.
		/// </summary>
		[SerializeField]
		private Image hungryProgress;
		/// <summary>
		/// The evolve progress bar.
		/// </summary>
		[SerializeField]
		private Image evolveProgress;
		/// <summary>
		/// The health text.
		/// </summary>
		[SerializeField]
		private Text healthText;
		/// <summary>
		/// The hungry text.
		/// </summary>
		[SerializeField]
		private Text hungryText;
		/// <summary>
		/// The evolve text.
		/// </summary>
		[SerializeField]
		private Text evolveText;
		/// <summary>
		/// The ability button image.
		/// </summary>
		[SerializeField]
		private Image abilityButton;
		/// <summary>
		/// The ability progress bar.
		/// </summary>
		[SerializeField]
		private Image abilityProgress;
		/// <summary>
		/// The ability icon.
		/// </summary>
		[SerializeField]
		private Image abilityIcon;
		/// <summary>
		/// The abilities image.
		/// </summary>
		[SerializeField]
		private Sprite[] abilitiesImage;
		/// <summary>
		/// Evolve button.
		/// </summary>
		[SerializeField]
		private GameObject evolveBtn;
		/// <summary>
		/// The evolution hint text.
		/// </summary>
		[SerializeField]
		private GameObject evolveBtnTutorialText;
		/// <summary>
		/// Raised when the ability button is clicked. It starts as an empty delegate so invoking it
		/// is valid with no subscribers.
		/// </summary>
		public static System.Action OnAbilityUse = () => {}; 

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			// Subscribing to static events means OnDestroy must unsubscribe, or the static
			// delegates keep calling a destroyed GUI.
			PlayerController.OnUpdatePlayer += OnUpdatePlayer;
			PlayerController.OnUsedAbility += OnUsedAbility;
			PlayerController.OnCompleteCooldownAbility += OnCompleteCooldownAbility;

			ShopController.OnCloseShop += OnCloseShop;

			// The ability icon depends on the stored "currentAbilityId", so it is read once here
			// and again after the shop closes.
			SetUpAbility();
		}
		/// <summary>
		/// Raises the close shop event.
		/// </summary>
		void OnCloseShop ()
		{
			// The shop may have changed the selected ability, so the button and icon are rebuilt.
			SetUpAbility();
		}
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy ()
		{
			PlayerController.OnUpdatePlayer -= OnUpdatePlayer;
			PlayerController.OnUsedAbility -= OnUsedAbility;
			PlayerController.OnCompleteCooldownAbility -= OnCompleteCooldownAbility;

			ShopController.OnCloseShop -= OnCloseShop;
		}
		/// <summary>
		/// Raises the update player event.
		/// </summary>
		void OnUpdatePlayer (PlayerController player)
		{
			// Both operands are floats, so this is a fraction. For example 50 of 200 health fills
			// a quarter of the bar.
			healthProgress.fillAmount = player.GetCurrentHealth () / player.GetMaxHealth ();
			hungryProgress.fillAmount = player.hungry / player.maxHungry;
			evolveProgress.fillAmount = 1;

			// The values are truncated to int for display, so 49.9 health shows as "49".
			healthText.text = ((int)player.GetCurrentHealth ()).ToString () + "/" + ((int)player.GetMaxHealth ()).ToString ();
			hungryText.text = ((int)player.hungry).ToString () + "/" + ((int)player.maxHungry).ToString ();

			// Money is read straight from PlayerPrefs on each player update, so any purchase shows
			// up on the next update.
			int money = PlayerPrefs.GetInt ("%MONEY%", 0);
			evolveText.text = money.ToString ();

			// The evolve button appears only when the stored money reaches the cheapest
			// unpurchased, non-rewarded shop item. ShopController recomputes that price.
			if (money >= ShopController.cheapestItemPrice) {
				evolveBtn.SetActive (true);
				if (PlayerPrefs.GetInt ("IsTutorComplete", 0) != 0) {
					evolveBtnTutorialText.SetActive (false);
				} else {
					PlayerPrefs.SetInt ("IsTutorComplete", 1);
					evolveBtnTutorialText.SetActive (true);
				}
			} else {
				evolveBtn.SetActive (false);
			}
		}
		/// <summary>
		/// Raises the used ability event.
		/// </summary>
		void OnUsedAbility (float val)
		{
			abilityProgress.fillAmount = val;
		}
		/// <summary>
		/// Raises the complete cooldown ability event.
		/// </summary>
		void OnCompleteCooldownAbility ()
		{
			abilityProgress.fillAmount = 1;
			abilityProgress.gameObject.SetActive (true);
		}
		/// <summary>
		/// Raises the click on ability event.
		/// </summary>
		public void OnClickAbility ()
		{
			GameSoundController.instance.PlaySound ("buttonClick");
			OnAbilityUse ();
		}
		/// <summary>
		/// Sets up the ability.
		/// </summary>
		void SetUpAbility ()
		{
			// -1 means no ability is stored. Id 1 also hides the button, as does any negative id.
			int id = PlayerPrefs.GetInt ("currentAbilityId", -1);
			if (id < 0 || id == 1) {
				abilityButton.gameObject.SetActive (false);
				return;
			}

			abilityButton.gameObject.SetActive (true);
			// The id indexes abilitiesImage directly, so the array must have an entry for every
			// selectable ability id.
			abilityIcon.sprite = abilitiesImage [id];
		}
	}
}
