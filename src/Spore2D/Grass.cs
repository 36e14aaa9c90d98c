using UnityEngine;
using UnityEngine.UI;

namespace Spore2D
{
	/// <summary>
	/// Grass.
	/// </summary>
	public class Grass : MonoBehaviour, IDamagable
	{
		/// <summary>
		/// The maximum health.
		/// </summary>
		[SerializeField]
		private float maxHealth = 200;
		/// <summary>
		/// The ui.
		/// </summary>
		[SerializeField]
		private GameObject ui;
		/// <summary>
		/// The progress.
		/// </summary>
		[SerializeField]
		private Image progress;

		/// <summary>
		/// Current health. It starts at maxHealth and reaches a fraction of 0 when it drops to zero
		/// or below.
		/// </summary>
		private float health;
		private bool isDead;
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			// The health bar stays hidden until the first hit.
			ui.SetActive (false);

			health = maxHealth;
			isDead = false;
		}
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update ()
		{
			// The bar is kept upright regardless of the grass object's rotation.
			ui.transform.rotation = Quaternion.identity;
		}
		/// <summary>
		/// Takes the damage.
		/// </summary>
		/// <param name="damage">Damage.</param>
		public void TakeDamage (float damage)
		{
			// Hits after death are ignored, so Die runs only once even under repeated damage.
			if (isDead) {
				return;
			}

			if (!ui.activeSelf) {
				ui.SetActive (true);
			}

			health -= damage;
			// The fill can go negative on overkill. For example, 50 damage at 20 health gives
			// -0.15, which Image clamps.
			progress.fillAmount = health / maxHealth;

			if (health <= 0) {
				Die ();
			}
		}
		/// <summary>
		/// Determines whether this instance is dead.
		/// </summary>
		/// <returns><c>true</c> if this instance is dead; otherwise, <c>false</c>.</returns>
		public bool IsDead ()
		{
			return isDead;
		}
		/// <summary>
		/// Die this instance.
		/// </summary>
		private void Die ()
		{
			if (isDead) {
				return;
			}

			isDead = true;
			// Routing through GameController frees the spawn point and spawns the 5 food drops.
			if (GameController.instance != null) {
				GameController.instance.DestroyObject (gameObject);
			} else {
				// editor test
				Destroy (gameObject);
			}
		}
	}
}
