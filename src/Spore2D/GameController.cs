using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Spore2D.GUI;

namespace Spore2D
{
	/// <summary>
	/// Game controller.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		/// <summary>
		/// Static reference used by the tutorial, Grass and other scripts. It is set in Awake so it
		/// exists before any Start runs.
		/// </summary>
		public static GameController instance;
		/// <summary>
		/// The player prefab.
		/// </summary>
		[SerializeField]
		private GameObject playerPrefab;
		/// <summary>
		/// The predator prefab.
		/// </summary>
		[SerializeField]
		private GameObject predatorPrefab;
		/// <summary>
		/// The victim prefab.
		/// </summary>
		[SerializeField]
		private GameObject victimPrefab;
		/// <summary>
		/// The stone prefab.
		/// </summary>
		[SerializeField]
		private GameObject stonePrefab;
		/// <summary>
		/// The grass prefab.
		/// </summary>
		[SerializeField]
		private GameObject grassPrefab;
		/// <summary>
		/// The bubble prefab.
		/// </summary>
		[SerializeField]
		private GameObject bubblePrefab;
		/// <summary>
		/// The food prefab.
		/// </summary>
		[SerializeField]
		private GameObject foodPrefab;
		/// <summary>
		/// The evolution prefab.
		/// </summary>
		[SerializeField]
		private GameObject evolutionPrefab;
		/// <summary>
		/// The tutorial spawn.
		/// </summary>
		[SerializeField]
		private GameObject tutorialSpawn;
		/// <summary>
		/// The max objects count.
		/// </summary>
		[SerializeField]
		private int maxObjectsCount;
		/// <summary>
		/// The destroy distance.
		/// </summary>
		[SerializeField]
		private float destroyDistance = 40;

		/// <summary>
		/// The game objects.
		/// </summary>
		private List<GameObject> gameObjects = new List<GameObject> ();
		/// <summary>
		/// The bots.
		/// </summary>
		private List<BotController> bots = new List<BotController> ();
		/// <summary>
		/// The objects by spawn points.
		/// </summary>
		private Dictionary<Transform, GameObject> objectsByPoints = new Dictionary<Transform, GameObject> ();

		/// <summary>
		/// The player.
		/// </summary>
		private GameObject player;
		/// <summary>
		/// The spawn points.
		/// </summary>
		private GameObject[] spawnPoints;
		/// <summary>
		/// The curr camera.
		/// </summary>
		private Transform currCamera;

		void Awake ()
		{
			instance = this;
		}
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			// On first play the world is not generated. The tutorial generates it at its last
			// step.
			bool isTutorShown = PlayerPrefs.GetInt ("IsTutorShownBase", 0) == 1;

			spawnPoints = GameObject.FindGameObjectsWithTag ("SpawnPoint");
			// Objects farther than destroyDistance from this camera are despawned in Update.
			currCamera = Camera.main.transform;

			SpawnPlayer ();

			if (isTutorShown) {
				Generate ();
			} else {
				TutorialController.instance.Check ();
			}

			ShopController.OnCloseShop += OnCloseShop;
		}
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy ()
		{
			ShopController.OnCloseShop -= OnCloseShop;
		}
		/// <summary>
		/// Calls when shop is closed.
		/// </summary>
		void OnCloseShop ()
		{	
			// update player body, stats, etc.
			if (player != null) {
				// Init(false) reapplies the body and stats chosen in the shop to the existing
				// player.
				player.GetComponent<PlayerController> ().Init (false);
			}
		}
		/// <summary>
		/// Restart this instance.
		/// </summary>
		void Restart ()
		{
			if (player != null) {
				Destroy (player);
			}

			foreach (GameObject go in gameObjects) {
				Destroy (go);
			}
			gameObjects.Clear ();
			bots.Clear ();
			objectsByPoints.Clear ();

			// The delay lets the Destroy calls above complete before new objects spawn.
			Invoke ("Generate", 0.1f);
		}
		/// <summary>
		/// Spawns the player.
		/// </summary>
		private void SpawnPlayer ()
		{
			player = Instantiate (playerPrefab);

			// init player
			PlayerController controller = player.GetComponent<PlayerController> ();
			controller.Init (true);
		}
		/// <summary>
		/// Generate this instance.
		/// </summary>
		public void Generate ()
		{
			if (player == null) {
				SpawnPlayer ();
			}

			for (int i = 0; i < maxObjectsCount; i++) {
				SpawnObject (GetRandomPrefab ());
			}
		}
		/// <summary>
		/// Gets the random prefab.
		/// </summary>
		/// <returns>The random prefab.</returns>
		GameObject GetRandomPrefab ()
		{
			float value = Random.value;

			// The odds work out as follows. 40% creature, split evenly between victim and
			// predator. 30% scenery, split into thirds: stone, grass and bubble. 20% food. 10%
			// evolution.
			if (value <= 1 && value > 0.6f) {
				return Random.value > 0.5f ? victimPrefab : predatorPrefab;
			}

			if (value <= 0.6f && value > 0.3f) {
				float random = Random.value;
				if (random <= 1 && random > 0.66f) {
					return stonePrefab;
				}

				if (random <= 0.66f && random > 0.33f) {
					return grassPrefab;
				}

				return bubblePrefab;
			}

			if (value <= 0.3f && value > 0.1f) {
				return foodPrefab;
			}

			return evolutionPrefab;
		}
		/// <summary>
		/// Spawns the tutorial.
		/// </summary>
		public void SpawnTutorial ()
		{
			// spawn victim
			GameObject target = Instantiate (victimPrefab);
			target.transform.position = tutorialSpawn.transform.position;
			// Flags this victim as the tutorial target. It is not added to gameObjects, so it is
			// never distance-despawned.
			target.GetComponent<BotController> ().isTutor = true;
		}
		/// <summary>
		/// Spawns the object.
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		/// <param name="initObject">Init object.</param>
		private void SpawnObject (GameObject prefab, GameObject initObject = null)
		{
			// While the tutorial is at step 2, the next spawn advances it.
			if (TutorialController.instance.step == 2) {
				TutorialController.instance.Check ();
			}

			Vector3 spawnPoint;
			Transform point = FindFreeSpawnPoint ();
			// Drops from a destroyed object start at its position and do not occupy a spawn point.
			if (initObject != null) {
				spawnPoint = initObject.transform.position;
			} else if (point != null) {
				spawnPoint = point.position;
			} else {
				// no spawn points
				return;
			}

			// spawning
			GameObject obj = Instantiate (prefab);

			if (initObject == null) {
				// Placement is jittered by up to ±5 on each axis around the point. The point is
				// then reserved until its object is destroyed.
				obj.transform.position = new Vector3 (spawnPoint.x + Random.Range (-5f, 5f), spawnPoint.y + Random.Range (-5f, 5f), 0);
				objectsByPoints.Add (point, obj);
			} else {
				obj.transform.position = spawnPoint;
				
				// The drop tweens outward over 0.5 seconds from the destroyed object to a random
				// offset of up to ±5.
				obj.transform.DOMove (new Vector3 (spawnPoint.x + Random.Range (-5f, 5f), spawnPoint.y + Random.Range (-5f, 5f), 0), 0.5f);
			}
			BotController controller = obj.GetComponent<BotController> ();
			if (controller != null) {
				bots.Add (controller);
			}
			gameObjects.Add (obj);

			// Every bot refreshes its targets after each spawn, so the cost grows with the number
			// of bots times the number of spawns.
			foreach (BotController elem in bots) {
				elem.UpdateFoods ();
			}
		}
		/// <summary>
		/// Finds the free spawn point.
		/// </summary>
		/// <returns>The free spawn point.</returns>
		private Transform FindFreeSpawnPoint ()
		{
			List<Transform> points = new List<Transform> ();

			foreach (GameObject point in spawnPoints) {
				if (!objectsByPoints.ContainsKey (point.transform)) {
					points.Add (point.transform);
				}
			}

			if (points.Count > 0) {
				// Random.Range with ints excludes the maximum, so the index stays below Count.
				return points [Random.Range (0, points.Count)];
			} else {
				// Returning null means every point is occupied. SpawnObject then skips point-based
				// spawns.
				return null;
			}
		}
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update ()
		{
			// Backwards, so a destroyed object's removal skips none and its replacements wait
			// for the next frame.
			for (int i = gameObjects.Count - 1; i >= 0; i--) {
				if (Vector3.Distance (gameObjects [i].transform.position, currCamera.position) > destroyDistance) {
					DestroyObject (gameObjects [i]);
				}
			}
		}
		/// <summary>
		/// Destroys the body object.
		/// </summary>
		/// <param name="obj">Object.</param>
		public void DestroyObject (GameObject obj)
		{
			// remove from the bots list
			BotController controller = obj.GetComponent<BotController> ();
			if (controller != null) {
				bots.Remove (controller);
			}

			// remove from the points list, and then reinit this point
			foreach (KeyValuePair<Transform, GameObject> pair in objectsByPoints) {
				if (pair.Value == obj) {
					objectsByPoints.Remove (pair.Key);
					SpawnObject (GetRandomPrefab ());
					// The break is required because the dictionary was modified. Continuing the
					// enumeration would throw.
					break;
				}
			}

			// looks better
			obj.SetActive (false);
			gameObjects.Remove (obj);

			int foodCount = 0;
			int evolutionCount = 0;

			if (controller != null) {
				// Creatures drop 3 to 5 food and 1 to 2 evolution items, since the integer max is
				// exclusive. Grass drops exactly 5 food.
				foodCount = Random.Range (3, 6);
				evolutionCount = Random.Range (1, 3);
			} else if (obj.GetComponent<Grass> () != null) {
				foodCount = 5;
			}

			for (int i = 0; i < foodCount; i++) {
				// Drops are spawned before Destroy so they can read obj's position.
				SpawnObject (foodPrefab, obj);
			}

			for (int i = 0; i < evolutionCount; i++) {
				SpawnObject (evolutionPrefab, obj);
			}

			Destroy (obj);

			foreach (BotController elem in bots) {
				elem.UpdateFoods ();
			}
		}
		/// <summary>
		/// Destroys the player object.
		/// </summary>
		public void DestroyPlayer ()
		{
			// Losing the player is delegated to the game manager. The player object is not
			// destroyed here.
			Object.FindObjectOfType<BraroLia.GameManager> ().Lose ();
		}
		/// <summary>
		/// Gets the player.
		/// </summary>
		/// <returns>The player.</returns>
		public GameObject GetPlayer ()
		{
			return player;
		}
	}
}
