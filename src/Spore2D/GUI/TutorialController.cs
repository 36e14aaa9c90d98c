/*
 * Runs a first-play tutorial as a step counter: each Check call hides every step's objects, does
 * the work for the current step, then advances the step. Step 0 shows the first hints, movement
 * input triggers step 1, which spawns a tutorial victim, and step 3 generates the world and stores
 * the finished flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Spore2D.GUI
{
	public class TutorialController : MonoBehaviour
	{
		public static TutorialController instance;

		[SerializeField]
		private GameObject[] firstStepObjects;
		[SerializeField]
		private GameObject[] secondStepObjects;
		[SerializeField]
		private GameObject[] thirdStepObjects;

		private bool isShown;
		public int step;

		void Awake ()
		{
			instance = this;

			DisableAll ();
		}
		void Start ()
		{
			isShown = PlayerPrefs.GetInt ("IsTutorShownBase", 0) == 1;
		}
		public void Check ()
		{
			if (isShown || step > 3) {
				return;
			}
			DisableAll ();

			if (step == 0) {
				foreach (var o in firstStepObjects) {
					o.SetActive (true);
				}
			}

			if (step == 1) {
				// spawn tutorial victim
				GameController.instance.SpawnTutorial ();

				foreach (var o in secondStepObjects) {
					o.SetActive (true);
				}
			}

			if (step == 2) {
				foreach (var o in thirdStepObjects) {
					o.SetActive (true);
				}
				// The step becomes 3 right after this, so the delayed Check ends the tutorial two
				// seconds later and hides the third-step objects.
				Invoke ("Check", 2);
			}

			if (step == 3) {
				GameController.instance.Generate ();
				PlayerPrefs.SetInt ("IsTutorShownBase", 1);
				isShown = true;
			}

			step++;
		}

		void Update ()
		{
			if (isShown || step > 3) {
				return;
			}

			bool isMoving = false;

			float h = CrossPlatformInputManager.GetAxis ("Horizontal");
			float v = CrossPlatformInputManager.GetAxis ("Vertical");

			if (Mathf.Abs (h) > float.Epsilon || Mathf.Abs (v) > float.Epsilon) {
				isMoving = true;
			}

			// The step is 1 once the first Check has shown the first-step objects; any nonzero
			// axis input then moves on to the victim step.
			if (step == 1) {
				if (isMoving) {
					Check ();
				}
			}
		}

		void DisableAll ()
		{
			foreach (var o in firstStepObjects) {
				o.SetActive (false);
			}

			foreach (var o in secondStepObjects) {
				o.SetActive (false);
			}

			foreach (var o in thirdStepObjects) {
				o.SetActive (false);
			}
		}
	}
}
