/*
 * Skins and animates a creature built from sprite parts on rotating pivots, using DOTween. The
 * Set*Image methods swap or hide part sprites. Move and Stop switch wings, armor and tail between
 * a moving and an idle animation set, while the jaws oscillate from Start onward. Most animations
 * first tween a pivot back to the rest angle recorded in Start, then hand it to
 * RotatePivotPeriodically, which chains tweens until DOKill on that pivot ends the chain. isMoving
 * lets Move and Stop act only on a change of state, so callers can invoke them every frame.
 */
using UnityEngine;
using DG.Tweening;

namespace Spore2D
{
    public class CreatureController : MonoBehaviour
    {
        [Header("Skin Parameters")]
        [SerializeField]
        private SpriteRenderer leftJaw;
        
        [SerializeField]
        private SpriteRenderer rightJaw;
        
        [SerializeField]
        private SpriteRenderer leftWing;
        
        [SerializeField]
        private SpriteRenderer rightWing;
        
        [SerializeField]
        private SpriteRenderer leftArmor;
        
        [SerializeField]
        private SpriteRenderer rightArmor;
        
        [SerializeField]
        private SpriteRenderer tail;
        
        [SerializeField]
        private SpriteRenderer body;
        
        [SerializeField]
        private Transform leftJawPivot;
        
        [SerializeField]
        private Transform rightJawPivot;
        
        [SerializeField]
        private Transform leftWingPivot;
        
        [SerializeField]
        private Transform rightWingPivot;
        
        [SerializeField]
        private Transform leftArmorPivot;
        
        [SerializeField]
        private Transform rightArmorPivot;
        
        [SerializeField]
        private Transform tailPivot;

        [Header("Jaws Parameters")]
        [SerializeField]
        private float jawsMoveAngle = 35.0f;
        [SerializeField]
        private float jawsMoveTime = 1.0f;

        [Header("Wings Parameters")]
        [SerializeField]
        private float wingsMoveAngle = 30.0f;

        [SerializeField]
        private float wingsIdleAngle = 10.0f;
        
        [SerializeField]
        private float wingsMoveTime = 0.5f;
        
        [SerializeField]
        private float wingsIdleTime = 1f;

        [Header("Armor Parameters")]
        [SerializeField]
        private float armorsMoveAngle = 20.0f;
        
        [SerializeField]
        private float armorsIdleAngle = 5.0f;

        [SerializeField]
        private float armorsMoveTime = 0.5f;
        
        [SerializeField]
        private float armorsIdleTime = 1.2f;

        [Header("Tail Parameters")]
        [SerializeField]
        private float tailMoveAngle = 35.0f;
        
        [SerializeField]
        private float tailsMoveTime = 0.3f;

        /// <summary>
        /// Rest angles of each pivot, read in Start. Animations return to these before oscillating,
        /// and the armor spread is measured from them.
        /// </summary>
        private Vector3 leftWingAngle = Vector3.zero;
        private Vector3 rightWingAngle = Vector3.zero;
        
        private Vector3 leftArmorAngle = Vector3.zero;
        private Vector3 rightArmorAngle = Vector3.zero;

        private Vector3 tailAngle = Vector3.zero;

        /// <summary>
        /// Which animation set is active; Move and Stop check it before doing any work.
        /// </summary>
        private bool isMoving;

        /// <summary>
        /// Divides tween durations in RotatePivotPeriodically, so a value of 2 halves each swing's
        /// time.
        /// </summary>
        private float multiplierSpeed = 1f;
        
        // Start is called before the first frame update
        private void Start()
        {
            // Rest angles must be recorded before any tween rotates the pivots.
            if (leftWingPivot != null)
            {
                leftWingAngle = leftWingPivot.localRotation.eulerAngles;

            }
            if (rightWingPivot != null)
            {
                rightWingAngle = rightWingPivot.localRotation.eulerAngles;

                
            }
            if (leftArmorPivot != null)
            {
                leftArmorAngle = leftArmorPivot.localRotation.eulerAngles;


            }
            if(rightArmorPivot != null)
            {
                rightArmorAngle = rightArmorPivot.localRotation.eulerAngles;


            }

            if (tailPivot != null)
            {
                tailAngle = tailPivot.localRotation.eulerAngles;


            }

            MoveJaws();
            Stop();
        }

        public void SetJawsImage(Sprite image)
        {
            // A null sprite hides both jaws; a non-null sprite re-enables them, so a skin can
            // switch the part on or off.
            if (image == null)
            {
                if (leftJaw != null)
                {
                    leftJaw.gameObject.SetActive(false);
                }
                if (rightJaw != null)
                {
                    rightJaw.gameObject.SetActive(false);
                }

                return;
            }
            if (leftJaw != null)
            {
                leftJaw.gameObject.SetActive(true);
                leftJaw.sprite=image;
            }
            if (rightJaw != null)
            {
                rightJaw.gameObject.SetActive(true);
                rightJaw.sprite = image;
            }
        }
        
        public void SetWingsImage(Sprite image)
        {
            if (image == null)
            {
                if (leftWing != null)
                {
                    leftWing.gameObject.SetActive(false);
                }
                if (rightWing != null)
                {
                    rightWing.gameObject.SetActive(false);
                }
                return;
            }
            if (leftWing != null)
            {
                leftWing.gameObject.SetActive(true);
                leftWing.sprite = image;
            }
            if (rightWing != null)
            {
                rightWing.gameObject.SetActive(true);
                rightWing.sprite = image;
            }
        }

        public void SetArmorsImage(Sprite image)
        {

            // Follows the same hide-or-show rule as the jaws and wings.
            if(image == null)
            {
                Debug.Log("image == null");
                if (leftArmor != null)
                {
                    leftArmor.gameObject.SetActive(false);
                }

                if(rightArmor != null)
                {
                    rightArmor.gameObject.SetActive(false);
                }

                return;
            }
            if (leftArmor != null)
            {
                leftArmor.gameObject.SetActive(true);
                leftArmor.sprite = image;
            }
            if (rightArmor != null)
            {
                rightArmor.gameObject.SetActive(true);
                rightArmor.sprite = image;
            }
        }
        
        public void SetTailImage(Sprite image)
        {
            // A null sprite with no tail renderer falls through and does nothing.
            if (image == null&& tail != null)
            {
                tail.gameObject.SetActive(false);
                return;
            }
            if (tail != null)
            {
                tail.gameObject.SetActive(true);
                tail.sprite = image;
            }
        }
        public void SetBodyImage(Sprite image)
        {
            // The body is never hidden; a null sprite just leaves the renderer without a sprite.
            if (body != null)
            {
                body.sprite = image;
            }
        }



        //--------------------------------------------------------------------
        //Движение
        public void Move()
        {
            // Calls made while already moving return here, so BotController can call Move every
            // physics step without restarting tweens.
            if (isMoving)
            {
                return;
            }
            isMoving = true;
            MoveArmors();
            MoveTail();
            MoveWings();
        }

        public void Stop()
        {
            if (!isMoving)
            {
                return;
            }
            isMoving = false;
            IdleArmors();
            IdleTail();
            IdleWings();
        }
        private void MoveJaws()
        {
            if (leftJawPivot)
            {
                // The jaws swing in mirror directions, left by -jawsMoveAngle and right by
                // +jawsMoveAngle, and nothing in this class kills their tweens.
                RotatePivotPeriodically(leftJawPivot, -jawsMoveAngle, jawsMoveTime);
            }

            if (rightJawPivot)
            {
                RotatePivotPeriodically(rightJawPivot, jawsMoveAngle, jawsMoveTime);
            }
        }

        private void MoveWings()
        {
            // Killing the running wing tweens first keeps the idle and moving chains from running
            // on the same pivot at once.
            StopMoveWings();
            if (leftWingPivot != null)
            {
                // The wing returns to rest in 0.3 s, then flaps with the moving angle and time;
                // the defaults are 30 degrees per 0.5 s, against 10 per 1 s when idle.
                leftWingPivot.DOLocalRotate(leftWingAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(leftWingPivot, -wingsMoveAngle, wingsMoveTime);
                });
            }

            if (rightWingPivot != null)
            {

                rightWingPivot.DOLocalRotate(rightWingAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(rightWingPivot, wingsMoveAngle, wingsMoveTime);
                });

            }
        }
        
        
        private void IdleWings()
        {
            StopMoveWings();
            if (leftWingPivot != null)
            {
                leftWingPivot.DOLocalRotate(leftWingAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(leftWingPivot, -wingsIdleAngle, wingsIdleTime);

                });
            }

            if (rightWingPivot != null)
            {

                rightWingPivot.DOLocalRotate(rightWingAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(rightWingPivot, wingsIdleAngle, wingsIdleTime);
                });

            }
        }

        private void StopMoveWings()
        {
            if (leftWingPivot != null)
            {
                leftWingPivot.DOKill();
            }

            if (rightWingPivot != null)
            {
                rightWingPivot.DOKill();
            }
        }


        private void MoveArmors()
        {
            StopMoveArmors();
            if (leftArmorPivot != null)
            {
                // While moving, the armors spread and hold: left rotates by +armorsMoveAngle and
                // right by -armorsMoveAngle from rest, with no looping chain.
                leftArmorPivot.DOLocalRotate(leftArmorAngle+new Vector3(0,0,armorsMoveAngle), armorsMoveTime);
            }

            if (rightArmorPivot != null)
            {
                rightArmorPivot.DOLocalRotate(rightArmorAngle+new Vector3(0,0,-armorsMoveAngle), armorsMoveTime);
            }
        }
        
        
        private void IdleArmors()
        {
            StopMoveArmors();
            if (leftArmorPivot != null)
            {
                // At idle, each armor returns to rest and then sways by armorsIdleAngle.
                leftArmorPivot.DOLocalRotate(leftArmorAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(leftArmorPivot, -armorsIdleAngle, armorsIdleTime);

                });
            }

            if (rightArmorPivot != null)
            {

                rightArmorPivot.DOLocalRotate(rightArmorAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(rightArmorPivot, armorsIdleAngle, armorsIdleTime);
                });

            }
        }

        private void StopMoveArmors()
        {
            if (leftArmorPivot != null)
            {
                leftArmorPivot.DOKill();
            }

            if (rightArmorPivot != null)
            {
                rightArmorPivot.DOKill();
            }
        }


        private void MoveTail()
        {
            if (tailPivot != null)
            {
                tailPivot.DOKill();
                // Passing symmetry makes the tail sweep both sides of rest: with 35 it goes to
                // +35, then -70 to -35, then +70 back to +35, and so on.
                tailPivot.DOLocalRotate(tailAngle, 0.3f).OnComplete(() =>
                {
                    RotatePivotPeriodically(tailPivot, tailMoveAngle, tailsMoveTime, true);
                });

            }
        }

        
        private void IdleTail()
        {
            if (tailPivot != null)
            {
                tailPivot.DOKill();
                // The idle tail just returns to rest and holds, with no periodic rotation.
                tailPivot.DOLocalRotate(tailAngle, 0.3f);
            }
        }
        //-----------------------------------------------------------------------------


        private void Update()
        {
            // Jump toggles the animation set on each object carrying this component, apart from
            // BotController's calls.
            if (Input.GetButtonDown("Jump"))
            {
                if (isMoving)
                {
                    Stop();
                }
                else
                {
                    Move();
                }
            }
        }

        public void SetSpeed(float val)
        {
            multiplierSpeed = val;
        }

        //Бесконечная ротация в том или ином направлении на угол 
        public void RotatePivotPeriodically(Transform pivot, float angle, float time, bool symmetry = false)
        {
            // Each leg is relative to the pivot's current angle. A left jaw at rest 0 with -35
            // goes to -35, back to 0, then to -35 again.
            var eulerAngles = pivot.localRotation.eulerAngles;
            Vector3 destAngle = new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z + angle);

            // Duration is divided by multiplierSpeed at the start of each leg, so SetSpeed takes
            // effect from the next swing. The call inside OnComplete drops symmetry, so the
            // doubling happens only on the first reversal.
            pivot.DOLocalRotate(destAngle, time/ multiplierSpeed).OnComplete(() =>
            {
                RotatePivotPeriodically(pivot, -angle*((symmetry)?2:1), time);
            });
        }
    }
    
    
}
