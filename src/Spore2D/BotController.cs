/*
 * Drives an enemy creature: each frame Update picks a target by checking nearby food and the
 * player, and FixedUpdate moves and turns the body toward destinationPoint. When it has no target,
 * it falls back to random wander points around the camera. aimType is the shared state that
 * decides which check may overwrite the target: a Food aim locks out the other checks until the
 * bot's trigger touches food and resets it. Hits arrive through TakeDamage, which updates a health
 * bar that hides three seconds after the last hit and calls Die at zero health. While touching the
 * player, a predator drains the player's health every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Spore2D
{
    public class BotController : MonoBehaviour, IDamagable
    {
        [SerializeField]
        private Sprite[] bodySkins;
        [SerializeField]
        private Sprite[] jawSkins;
        [SerializeField]
        private Sprite[] wingSkins;
        [SerializeField]
        private Sprite[] armorSkins;
        [SerializeField]
        private Sprite[] tailSkins;
        /// <summary>
        /// Each of these arrays is indexed by botId, and Start draws botId from 0 to
        /// bodySkins.Length - 1. So every skin array and baseParams must be at least that long. A
        /// null skin entry hides that part in CreatureController, except the body.
        /// </summary>
        [SerializeField]
        private BotParameters[] baseParams;
        
        /// <summary>
        /// Current target kind: None wanders, Food heads to a resource point, and Player chases the
        /// player (predator) or flees from it (prey).
        /// </summary>
        [HideInInspector]
        public AimType aimType;

        [Header("GUI")]
        [SerializeField]
        private GameObject canvasObj;
        [SerializeField]
        private Image healthProgress;
        [SerializeField]
        GameObject diePrefab;
        
        /// <summary>
        /// The agro radii are world distances, compared with Vector3.Distance each frame.
        /// destPointRadius is the half-width of the square around the camera where wander points
        /// are picked.
        /// </summary>
        [SerializeField]
        private float foodAgroRadius = 15f;
        [SerializeField]
        private float playerAgroRadius = 10f;
        [SerializeField]
        private float destPointRadius = 20f;
        [SerializeField]
        private float idleCooldown = 2f;
        /// <summary>
        /// Distance at which a Player or wander target counts as reached; FixedUpdate multiplies it
        /// by zero for Food targets.
        /// </summary>
        [SerializeField]
        private float destinationThreshold = 3f;

        /// <summary>
        /// Working copy built from the chosen baseParams entry. Health changes here, while
        /// baseParams[botId].health stays the full-health reference for the health bar.
        /// </summary>
        private BotParameters currentParam;
        /// <summary>
        /// Seconds spent idling at a reached wander point; CheckDestPoint resets it.
        /// </summary>
        private float currTime;
        [SerializeField]
        private bool isPredator;
        //Компоненты
        private CreatureController creature;
        private Rigidbody2D body;
        private Transform player;
        private PlayerController playerController;
        //Цели
        private Vector3 destinationPoint;
        /// <summary>
        /// True while a predator overlaps the player's trigger; Update drains player health while
        /// it is set.
        /// </summary>
        private bool playerDamaged;
        private int botId;

        private ResourcePoint[] foods;
        /// <summary>
        /// Seconds since the last hit; Update hides the health canvas once this passes 3.
        /// </summary>
        private float damageTime;
        private bool isDead;

        [HideInInspector]
        public bool isTutor;
        
        
        // Start is called before the first frame update
        private void Start()
        {
            // Components are cached first because SetSkin below needs creature.
            creature = GetComponentInChildren<CreatureController>();
            body = GetComponent<Rigidbody2D>();
            canvasObj.SetActive(false);
            // Integer Random.Range excludes the maximum, so botId falls in 0..bodySkins.Length-1.
            botId = Random.Range(0, bodySkins.Length);
            currentParam = new BotParameters(baseParams[botId]);
            SetSkin(botId);
            // Starting at its own position means the first FixedUpdate treats the target as
            // reached, unless the checks below replace it.
            destinationPoint = transform.position;
            var p = FindObjectOfType<PlayerController>();
            if (p != null)
            {
                player = p.transform;
            }

            if (player != null)
            {
                playerController = player.gameObject.GetComponent<PlayerController>();
            }
            // The food list must be filled before CheckFood iterates it. The checks run in
            // priority order (food, player, then wander point), and each later check skips once an
            // earlier one has set aimType.
            UpdateFoods();
            CheckFood();
            CheckPlayer();
            CheckDestPoint();

        }

        /// <summary>
        /// Replaces the random choice: rebuilds currentParam from the new entry and reskins. id
        /// must be a valid index into baseParams and every skin array.
        /// </summary>
        public void SetId(int id)
        {
            botId = id;
            currentParam = new BotParameters(baseParams[botId]);
            SetSkin(botId);
        }

        /// <summary>
        /// Sets current health only; the health bar is not refreshed until the next TakeDamage.
        /// </summary>
        public void SetHealth(float val)
        {
            currentParam.health = val;
        }

        //Сменить наборы текстур для редактурки
        private void SetSkin(int id)
        {
            creature.SetArmorsImage(armorSkins[id]);
            creature.SetJawsImage(jawSkins[id]);
            creature.SetWingsImage(wingSkins[id]);
            creature.SetTailImage(tailSkins[id]);
            creature.SetBodyImage(bodySkins[id]);
        }
        // Update is called once per frame
        private void Update()
        {
            // Tutorial bots skip all AI here and in FixedUpdate.
            if (isTutor)
            {
                return;
            }
            damageTime += Time.deltaTime;
            if (damageTime > 3f)
            {
                canvasObj.SetActive(false);
            }

            if (playerDamaged && playerController != null)
            {
                // currentParam.damage is per second, and scaling by deltaTime spreads it over
                // frames: damage 10 at 60 fps takes about 0.17 per frame.
                playerController.TakeDamage(currentParam.damage * Time.deltaTime);
            }
            // Targets are re-scanned only while the bot is not aiming at food, so a chased player
            // can still be dropped for food in range.
            if (aimType == AimType.None)
            {
                CheckFood();
                CheckPlayer();
            }
            else if (aimType == AimType.Player)
            {
                CheckFood();
            }

            if (canvasObj != null)
            {
                // Resetting the canvas to world rotation every frame keeps the health bar upright
                // while the body turns.
                canvasObj.transform.rotation = Quaternion.identity;
            }
        }

        //Движение к точке назначения
        private void FixedUpdate()
        {
            if (isTutor)
            {
                return;
            }
            // Player targets are refreshed every physics step because the player keeps moving.
            if (aimType == AimType.Player)
            {
                if (isPredator)
                {
                    destinationPoint = player.position;
                }
                else
                {
                    // Prey flees along the vector from player to bot, scaled far out so it never
                    // arrives. Example: bot at (2,0), player at (0,0) gives a target of (202,0).
                    destinationPoint = transform.position + (transform.position - player.position) * 100f;
                }
            }

            // A zero coefficient makes the arrival threshold zero for food, so the bot keeps
            // moving until it sits on the food and its trigger fires OnTriggerEnter2D.
            var destOffsetCoeff = 1f;
            if (aimType == AimType.Food)
            {
                destOffsetCoeff = 0f;
            }

            // For example, with threshold 3 and a Player target, the predator stops closing in
            // once within 3 units.
            if (Vector3.Distance(new Vector3(destinationPoint.x, destinationPoint.y, 0),transform.position) > destinationThreshold*destOffsetCoeff)
            {
                creature.Move();
                body.freezeRotation = false;
                // MoveTowards caps the step at speedPosition * fixedDeltaTime, so speedPosition is
                // in units per second and the bot never overshoots the target.
                body.MovePosition(Vector3.MoveTowards(transform.position, destinationPoint, Time.fixedDeltaTime * currentParam.speedPosition));

                Vector3 difference = new Vector3(destinationPoint.x, destinationPoint.y, 0) - transform.position;
                // Atan2 measures from +X; subtracting 90 turns the sprite's local up toward the
                // target. Example: a target straight above gives 90, so the rotation becomes 0.
                float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
                Quaternion rot = Quaternion.AngleAxis(rotationZ - 90, Vector3.forward);
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * currentParam.speedRotation);
            }
            else
            {
                if (aimType == AimType.None)
                {
                    // The idle timer runs only while wandering and already at the point. After
                    // idleCooldown seconds, a new wander point is chosen.
                    currTime += Time.fixedDeltaTime;
                    if (currTime > idleCooldown)
                    {
                        CheckDestPoint();
                    }
                }

                // Freezing rotation keeps physics from spinning the stopped body.
                body.freezeRotation = true;
                creature.Stop();
            }
        }



        /// <summary>
        /// Rescans every ResourcePoint in the scene and clears the current aim, so the next Update
        /// re-evaluates targets.
        /// </summary>
        public void UpdateFoods()
        {
            foods = FindObjectsOfType<ResourcePoint>();
            aimType = AimType.None;
        }

        //проверка точки назначения
        private void CheckDestPoint()
        {
            if (aimType == AimType.Food || aimType == AimType.Player)
            {
                return;
            }

            currTime = 0f;
            // Wander points are picked around the camera, not the bot. Example: camera at (5,5)
            // with radius 20 gives x and y each in -15..25.
            var center = Camera.main.transform.position;
            destinationPoint = new Vector3(center.x + Random.Range(-destPointRadius, destPointRadius), center.y + Random.Range(-destPointRadius, destPointRadius), 0);
            aimType = AimType.None;
        }
        //Проверка, можем ли мы видеть игрока
        private void CheckPlayer()
        {
            // Food outranks the player.
            if (aimType == AimType.Food)
            {
                return;
            }

            if (player == null)
            {
                return;
            }
            // A prey's flee point is computed in FixedUpdate, so only a predator needs its target
            // set here.
            if (Vector3.Distance(player.position, transform.position) < playerAgroRadius)
            {
                aimType = AimType.Player;
                if (isPredator)
                {
                    destinationPoint = player.position;
                }

            }
        }

        //Проверка ресурсов. если видим -> направляемся.
        private void CheckFood()
        {
            if (aimType == AimType.Food)
            {
                return;
            }

            // Takes the first live food in range in array order, not the nearest one.
            foreach (var food in foods)
            {
                if (food.isDestroyed)
                {
                    continue;
                }

                if (food.type == ResourceType.Food && Vector3.Distance(transform.position, food.transform.position) < foodAgroRadius)
                {
                    destinationPoint = food.transform.position;
                    aimType = AimType.Food;
                    break;
                }
            }
        }

        // Получить урон
        public void TakeDamage(float damage)
        {
            // Any hit kills a tutorial bot; Die sets isDead, so the guard below then returns.
            if (isTutor)
            {
                Die();
            }

            if (isDead)
            {
                return;
            }
            currentParam.health -= damage;
            damageTime = 0f;
            if (!canvasObj.activeSelf)
            {
                canvasObj.SetActive(true);
            }
            // Fill is current over base health, so 50 of 100 gives 0.5. Image clamps fillAmount to
            // 0..1, so health raised above base by eating shows a full bar.
            healthProgress.fillAmount = currentParam.health / baseParams[botId].health;
            if (currentParam.health <= 0f)
            {
                Die();
            }
        }

        //Когда умирает, звук
        public void Die()
        {
            // This guard makes the effects, sounds and destruction run only once, even if Die is
            // reached twice.
            if (isDead)
            {
                return;
            }
            GameObject die = Instantiate(diePrefab);
            die.transform.position = transform.position;
            GameSoundController.instance.StopLooped("monsterAttack");
            GameSoundController.instance.PlaySound("monsterDie");
            isDead = true;
            if (GameController.instance != null)
            {
                GameController.instance.DestroyObject(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public bool IsDead()
        {
            return isDead;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            //Увеличить здоровье
            if (other.CompareTag("ResourcePoint"))
            {
                // Eating adds a flat 20 health. aimType must be None before CheckDestPoint, which
                // returns early for Food. UpdateFoods then refreshes the list and clears the aim
                // again.
                if (other.gameObject.GetComponent<ResourcePoint>().type == ResourceType.Food)
                {
                    currentParam.health += 20f;
                    aimType = AimType.None;
                    CheckDestPoint();
                    UpdateFoods();
                }
            }
            //Урон игроку
            else if (other.CompareTag("Player") && isPredator)
            {
                // Only predators hurt the player; Update applies the drain while this flag stays
                // set.
                playerDamaged = true;
                GameSoundController.instance.PlayLooped("monsterAttack");
            }
            else
            {
                // Touching anything else picks a new wander point, unless the bot is aiming at
                // Food or Player.
                CheckDestPoint();
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (other.CompareTag("PlayerDamage"))
            {
                // Stay fires every physics step, so contact costs about 3 health per second.
                TakeDamage(3 * Time.fixedDeltaTime);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("Player"))
            {
                // This is cleared for any bot, predator or not, when it leaves the player's
                // trigger.
                playerDamaged = false;
                GameSoundController.instance.StopLooped("monsterAttack");
            }
        }

        public enum AimType
        {
            None,
            Food,
            Player
        }
    }
}
