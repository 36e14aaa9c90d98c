/*
 * Drives the player creature. Axis input becomes a target point that the body moves and turns
 * toward. Hunger drains once a second and then health starts to drain. Any overlapped enemy takes
 * damage every frame. One saved ability runs with its own use time and cooldown. Init reads stats
 * and skins from the saved upgrade levels, and only Init with reset true fills currentHealth,
 * which otherwise starts at zero. Changes to health, hunger or stats are broadcast through
 * OnUpdatePlayer. Ability progress goes out through the other static actions, and the GUI's
 * OnAbilityUse event starts an ability.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.CrossPlatformInput;

namespace Spore2D
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// These static actions start as empty delegates, so they can be invoked without null
        /// checks, and every PlayerController instance shares them.
        /// </summary>
        public static Action<PlayerController> OnUpdatePlayer = delegate { };
        public static Action<int> OnSetUpAbility = delegate { };
        public static Action<float> OnUsedAbility = delegate { };
        public static Action OnCompleteCooldownAbility = delegate { };
        public static Action OnCompleteUseAbility = delegate { };

        /// <summary>
        /// Init overwrites these public stats from the level arrays.
        /// </summary>
        [HideInInspector]
        public float moveSpeed = 5f;
        [HideInInspector]
        public float rotateSpeed = 2f;
        [HideInInspector]
        public float damage = 20f;
        [HideInInspector]
        public float health = 100f;
        [HideInInspector]
        public float hungry = 100f;
        public float maxHungry = 100f;

        /// <summary>
        /// This is the arrival distance. Update places the target 100 units per full axis, so an
        /// axis value of 0.03 gives a 3-unit target, which is inside 5 and causes no movement.
        /// </summary>
        [SerializeField]
        private float touchThreshold = 5f;

        private CreatureController creature;
        private Rigidbody2D body;

        [SerializeField]
        private Sprite[] jawSkins;
        [SerializeField]
        private Sprite[] wingSkins;
        [SerializeField]
        private Sprite[] armorSkins;
        [SerializeField]
        private Sprite[] tailSkins;

        private Vector3 targetPosition = Vector3.zero;

        /// <summary>
        /// These arrays are indexed by saved level. Health reads level + 1, so healthLevels needs
        /// one more entry than the other arrays.
        /// </summary>
        [SerializeField]
        private float[] moveSpeedLevels;
        [SerializeField]
        private float[] rotateSpeedLevels;
        [SerializeField]
        private float[] damageLevels;
        [SerializeField]
        private float[] healthLevels;

        private float currentHealth;
        [SerializeField]
        private float healAmount = 20f;
        private float hungryTime;

        private IDamagable currentTarget;

        [SerializeField]
        private GameObject[] abilities;
        private float speedMultiplier = 1f;
        private float rotateMultiplier = 1f;
        [SerializeField]
        private float[] abilityCoolDown;
        [SerializeField]
        private float[] abilityUseTime;
        /// <summary>
        /// A positive cooldown blocks any new use. isAbilityActive covers the effect's use time,
        /// and isAbilityUsed covers the whole span until the cooldown ends. An id of -1 means no
        /// ability.
        /// </summary>
        private float currentAbilityCoolDown;
        private float currentAbilityUseTime;
        private bool isAbilityUsed;
        private bool isAbilityActive;
        private int currentAbilityId = -1;

        [SerializeField]
        private ParticleSystem speedPs;

        public Transform jawCenter;

        [SerializeField]
        private GameObject bulletlPrefab;

        [SerializeField]
        private GameObject ringPrefab;

        [SerializeField]
        private GameObject trailPrefab;
        private bool generateTrail;
        private float generationInterval = 0.3f;
        private float generationTime;
        [SerializeField]
        private Transform assTransform;

        [SerializeField]
        private Transform magnetWave;

        private bool isDead;

        /// <summary>
        /// Counts the seconds since the last damage, but only after the base tutorial flag is set.
        /// </summary>
        private float lastDamageTime;

        // Use this for initialization
        private void Awake()
        {
            creature = GetComponentInChildren<CreatureController>();
            body = GetComponent<Rigidbody2D>();
        }

        private void Start()
        {
            hungry = maxHungry;
            hungryTime = 1f;

            // Pulses the magnet wave without end: it scales to 10 over one second, and -1 loops
            // restarts the tween forever.
            magnetWave.DOScale(10f, 1f).SetLoops(-1);

            // The handler is added here and removed in OnDestroy, so the GUI stops calling a
            // player that has been destroyed.
            GUI.GameGUI.OnAbilityUse += OnUseAbility;
        }

        private void OnDestroy()
        {
            GUI.GameGUI.OnAbilityUse -= OnUseAbility;
        }

        public void Init(bool reset = false)
        {
            int curHealthLevel = PlayerPrefs.GetInt("currentHealthLevel", -1);
            int curMoveSpeedLevel = PlayerPrefs.GetInt("currentMoveSpeedLevel", -1);
            int curRotateSpeedLevel = PlayerPrefs.GetInt("currentRotateSpeedLevel", -1);
            int curDamageLevel = PlayerPrefs.GetInt("currentDamageLevel", -1);

            // A saved level of -1 means no upgrade: the stat uses index 0 and the part gets a null
            // sprite.
            moveSpeed = moveSpeedLevels[(curMoveSpeedLevel >= 0) ? curMoveSpeedLevel : 0];
            rotateSpeed = rotateSpeedLevels[(curRotateSpeedLevel >= 0) ? curRotateSpeedLevel : 0];
            damage = damageLevels[(curDamageLevel >= 0) ? curDamageLevel : 0];
            // Health is offset by one: level -1 reads index 0, and level 0 reads index 1 while the
            // armor skin reads index 0.
            health = healthLevels[(curHealthLevel >= 0) ? curHealthLevel + 1 : 0];

            creature.SetArmorsImage((curHealthLevel >= 0) ? armorSkins[curHealthLevel] : null);
            creature.SetJawsImage((curDamageLevel >= 0) ? jawSkins[curDamageLevel] : null);
            creature.SetWingsImage((curRotateSpeedLevel >= 0) ? wingSkins[curRotateSpeedLevel] : null);
            creature.SetTailImage((curMoveSpeedLevel >= 0) ? tailSkins[curMoveSpeedLevel] : null);

            foreach (GameObject go in abilities)
                go.SetActive(false);

            currentAbilityId = PlayerPrefs.GetInt("currentAbilityId", -1);
            if (currentAbilityId >= 0)
            {
                abilities[currentAbilityId].SetActive(true);
                OnSetUpAbility(currentAbilityId);
            }

            // Without reset, current health and hunger carry over, so a higher max health does not
            // refill current health.
            if (reset)
            {
                hungry = maxHungry;
                currentHealth = health;
            }

            OnUpdatePlayer(this);
        }

        // Update is called once per frame
        private void Update()
        {
            if (isDead)
                return;

            if (PlayerPrefs.GetInt("IsTutorShownBase", 0) == 1)
            {
                lastDamageTime += Time.deltaTime;
            }

            // After more than 10 seconds without damage, and more than 180 seconds since startup,
            // the timer restarts and GBNHZshow.Show("game") is called. Because the timer resets,
            // this happens at most once per 10 damage-free seconds.
            if(lastDamageTime > 10f && Time.realtimeSinceStartup > 180f)
            {
                lastDamageTime = 0f;
                GBNHZshow.Instance.Show("game");
            }

            // Each second, hunger drops by 1 while it is above zero. At zero the player takes 2
            // damage per second instead, so a full 100 hunger lasts about 100 seconds.
            hungryTime -= Time.deltaTime;
            if(hungryTime <= 0)
            {
                hungryTime = 1f;
                if(hungry > 0)
                {
                    hungry -= 1;
                    OnUpdatePlayer(this);
                }
                else
                {
                    TakeDamage(2f);
                }
            }
                


            // Scaling by deltaTime makes damage a per-second rate. A dead target is dropped and
            // its looping attack sound stops.
            if(currentTarget != null)
            {
                if(currentTarget.IsDead())
                {
                    currentTarget = null;
                    GameSoundController.instance.StopLooped("playerAttack");
                }
                else
                    currentTarget.TakeDamage(damage * Time.deltaTime);
            }

            if (isAbilityUsed)
            {
                // With a zero cooldown configured, the cooldown runs with the use time, so the
                // effect still ends, and the button shows none left.
                if (abilityCoolDown[currentAbilityId] <= float.Epsilon)
                    currentAbilityCoolDown = currentAbilityUseTime;

                // While ability 3 runs, a trail object is dropped at assTransform every 0.3 s.
                // Because OnUseAbility sets generationTime to 0, the first drop happens at once.
                if(generateTrail)
                {
                    generationTime -= Time.deltaTime;
                    if(generationTime <= 0)
                    {
                        generationTime = generationInterval;
                        GameObject trail = Instantiate(trailPrefab);
                        trail.SetActive(true);
                        trail.transform.position = assTransform.position;
                    }
                }

                currentAbilityCoolDown -= Time.deltaTime;                
                currentAbilityUseTime -= Time.deltaTime;

                // Sends the remaining cooldown as a fraction: a 5 s cooldown with 2 s left sends
                // 0.4. A zero cooldown sends 0 so that nothing is divided by zero.
                OnUsedAbility(abilityCoolDown[currentAbilityId] > float.Epsilon ? currentAbilityCoolDown / abilityCoolDown[currentAbilityId] : 0f);

                // The effect ends when its use time runs out, separately from the cooldown.
                // Clearing isAbilityActive keeps OnCompleteAbility from firing again.
                if (currentAbilityUseTime <= 0f && isAbilityActive)
                {
                    currentAbilityUseTime = 0f;
                    isAbilityActive = false;
                    OnCompleteAbility();
                }

                if (currentAbilityCoolDown <= 0f)
                {
                    currentAbilityCoolDown = 0f;
                    isAbilityUsed = false;
                    OnCompleteCooldownAbility();
                }

                
            }
            
            // Input puts the target up to 100 units out in the axis direction. With no input the
            // target is the current position, which stops the movement.
            float horizontalKeyboard = CrossPlatformInputManager.GetAxis("Horizontal");
            float verticalKeyboard = CrossPlatformInputManager.GetAxis("Vertical");

            if (Mathf.Abs(horizontalKeyboard) > float.Epsilon || Mathf.Abs(verticalKeyboard) > float.Epsilon)    
            {
                targetPosition = transform.position + new Vector3(horizontalKeyboard * 100f, verticalKeyboard * 100f, 0f);
            }
            else
            {
                targetPosition = transform.position;
            }
            
            if (Vector3.Distance(targetPosition, transform.position) > touchThreshold)
                body.MovePosition(Vector3.MoveTowards(transform.position, targetPosition, Time.fixedDeltaTime * moveSpeed));

        }

        private void FixedUpdate()
        {
            if (isDead)
                return;

            // Beyond the threshold the creature animates, turns and swims. Inside it, rotation is
            // frozen and the swim loop stops.
            if (Vector3.Distance(new Vector3(targetPosition.x, targetPosition.y, 0), transform.position) > touchThreshold)
            {
                creature.Move();
                body.freezeRotation = false;
                body.MovePosition(Vector3.MoveTowards(transform.position, targetPosition, Time.fixedDeltaTime * moveSpeed * speedMultiplier));
                Vector3 difference = new Vector3(targetPosition.x, targetPosition.y, 0) - transform.position;
                // Atan2 gives the target's heading in degrees from +x, and subtracting 90 turns
                // the local up axis toward it. A target straight to the right gives 0, so the
                // rotation is -90.
                float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
                Quaternion q = Quaternion.AngleAxis(rotationZ - 90, Vector3.forward);
                // Each step turns a fraction of the remaining angle, so the turn eases out. The
                // speed ability triples that fraction.
                transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime *  rotateSpeed * rotateMultiplier);
                GameSoundController.instance.PlayLooped("swiming");
            }
            else
            {
                body.freezeRotation = true;
                creature.Stop();
                GameSoundController.instance.StopLooped("swiming");
            }
            
        }

        /// <summary>
        /// A resource is collected on touch. An enemy becomes the single current target and
        /// replaces any earlier one.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            if(other.CompareTag("ResourcePoint"))
            {
                AddResourcePack(other.GetComponent<ResourcePoint>().type);
            }
            else if(other.CompareTag("Enemy"))
            {
                currentTarget = other.GetComponent<IDamagable>();
                GameSoundController.instance.PlayLooped("playerAttack");
            }
        }

        /// <summary>
        /// Food heals by healAmount and adds 30 hunger, each capped at its maximum, so 85 hunger
        /// becomes 100. Any other type adds 2 to the saved money count.
        /// </summary>
        public void AddResourcePack(ResourceType type)
        {
            if(type == ResourceType.Food)
            {
                currentHealth += healAmount;
                hungry += 30f;
                if (hungry > maxHungry)
                    hungry = maxHungry;
                if (currentHealth > health)
                    currentHealth = health;

            }
            else
            {
                PlayerPrefs.SetInt("%MONEY%", PlayerPrefs.GetInt("%MONEY%", 0) + 2);
            }


            OnUpdatePlayer(this);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("Enemy"))
            {
                IDamagable enemy = other.GetComponent<IDamagable>();
                if (enemy != null)
                {
                    // Leaving a different enemy keeps the current target and its attack sound.
                    if (enemy == currentTarget)
                    {
                        GameSoundController.instance.StopLooped("playerAttack");
                        currentTarget = null;
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the damage-free timer. Because of the isDead guard, hits after death do
        /// nothing, so Die runs only once through this path.
        /// </summary>
        public void TakeDamage(float damage)
        {
            if (isDead)
                return;

            lastDamageTime = 0f;

            currentHealth -= damage;
            if (currentHealth <= 0)
            {
                Die();
            }
            OnUpdatePlayer(this);
        }

        /// <summary>
        /// isDead is set before removal, so Update, FixedUpdate and TakeDamage stop acting.
        /// GameController removes the player when one exists.
        /// </summary>
        private void Die()
        {
            GameSoundController.instance.StopAllLooped();
            isDead = true;
            if(GameController.instance != null)
                GameController.instance.DestroyPlayer();
            else
            {
                Destroy(gameObject);
            }

        }

        public float GetCurrentHealth()
        {
            return currentHealth;
        }

        public float GetMaxHealth()
        {
            return health;
        }

        /// <summary>
        /// Ignored when no ability is set or the cooldown has time left. Ids 0, 2, 3 and 4 start an
        /// effect here, and any other id only runs the timers.
        /// </summary>
        private void OnUseAbility()
        {
            if (currentAbilityId < 0)
                return;

            if (currentAbilityCoolDown > 0f)
                return;

            currentAbilityCoolDown = abilityCoolDown[currentAbilityId];
            currentAbilityUseTime = abilityUseTime[currentAbilityId];

            if(currentAbilityId == 0)
            {
                // Triples movement and turning until OnCompleteAbility sets them back to 1.
                speedMultiplier = 3f;
                rotateMultiplier = 3f;
                creature.SetSpeed(3f);
                speedPs.Play();
            }
            else if(currentAbilityId == 2)
            {
                GameObject bullet = Instantiate(bulletlPrefab);
                bullet.SetActive(true);
                // The bullet appears where the prefab object sits and takes the player's rotation.
                bullet.transform.position = bulletlPrefab.transform.position;
                bullet.transform.rotation = transform.rotation;
            }
            else if (currentAbilityId == 3)
            {
                generateTrail = true;
                generationTime = 0;
                
            }else if(currentAbilityId == 4)
            {
                GameObject ring = Instantiate(ringPrefab);
                ring.SetActive(true);
                ring.transform.position = transform.position;
            }
            isAbilityActive = true;
            isAbilityUsed = true;

        }

        /// <summary>
        /// Resets the speed and trail effects whichever ability ran; bullets and rings that were
        /// already spawned are not touched.
        /// </summary>
        private void OnCompleteAbility()
        {
            speedMultiplier = 1f;
            rotateMultiplier = 1f;
            creature.SetSpeed(1f);
            generateTrail = false;
            OnCompleteUseAbility();
        }

    }
}
