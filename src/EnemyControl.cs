/*
 * Drives one melee enemy each frame. Update reads the CharacterController2D velocity and lets
 * StartTrace chase and randomly attack the player. It then picks a horizontal speed from the hit
 * flags and applies damping, gravity and move. Trigger callbacks set those flags, and each hit
 * branch starts a PlayHit coroutine that clears its flag after the animation and calls EnemyDie
 * once health is zero or below. Damage to the player happens in OnTriggerStay2D, where
 * InstanceHitCombo reads the enemy's current animation state to pick damage, mana and effects,
 * while EnemyDie plays a death clip, spawns blood and loot and destroys the object after 1.65 s.
 */
using UnityEngine;
using System.Collections;

public class EnemyControl : MonoBehaviour
{
		// movement config
		public float gravity = -25f;
		public float runSpeed = 8f;
		public float groundDamping = 20f; // how fast do we change direction? higher means faster
		public float inAirDamping = 5f;
		public float jumpHeight = 3f;
		//variable for the "AI" controller
		[HideInInspector]
		private float normalizedHorizontalSpeed;

		private CharacterController2D _controller;
		private Animator _animator;
		private RaycastHit2D _lastControllerColliderHit;
		private Vector3 _velocity;
		[SerializeField]
		public bool isFloor;
		[SerializeField]
		public bool isHead;
		[SerializeField]
		public bool isStomach;
		[SerializeField]
		public bool isBack;

		/// <summary>
		/// Set by EnemyDie; Update returns early and PlayHit skips EnemyDie once it is true, so
		/// death runs once.
		/// </summary>
		public bool isDestroy;
		public int maxHealth = 100;
		public int currentHealth;
		public GameObject bloodDie;
		public GameObject gold;
		public GameObject fairyDust;

		/// <summary>
		/// Taken from the player's CurrenBlood by InstanceHitCombo: head hits 5, stomach hits 3,
		/// finishers 30.
		/// </summary>
		public int damageHead = 5;
		public int damageStomach = 3;
		public int damageFinish = 30;

		public float Damage = 10f;
		public float effectSpawRate = 10f;
		public float effectSpawRateLight = 10f;
		private GameObject player;

		public GameObject hitLight1;
		public GameObject bloodHight;

		/// <summary>
		/// Hits per second: 1 / hitRate is the gap between gated hits, e.g. hitRate 2 allows one
		/// every 0.5 s; a value of 0 makes the gap infinite, so the gate never opens again after
		/// its first pass.
		/// </summary>
		public float hitRate;
		private float timetoSpawEffect = 0f;
		/// <summary>
		/// timeToHit and timetoSpawEffect are shared by StartTrace's attack roll and the
		/// power-damage branch of Update, so a pass through one gate delays the other.
		/// </summary>
		private float timeToHit = 0f;

		public float hitRateLight;
		private float timetoSpawEffectLight = 0f;
		private float timeToHitLight = 0f;

		/// <summary>
		/// Attack roll: Random.Range(1, maxRange) yields 1..99 and an attack starts only on a
		/// multiple of startHit; with 60 only the value 60 qualifies, about 1 chance in 99 per
		/// frame within reach.
		/// </summary>
		public int maxRange = 100;
		public int startHit = 60;
		private bool isRun = true;

		public static bool powerHit;
		/// <summary>
		/// Static, so one enemy touching a power collider switches every EnemyControl into the
		/// power branch, and any PlayHit of kind 4 clears it for all of them.
		/// </summary>
		public static bool isPower = false;
		/// <summary>
		/// Added to ButtonAction.goldTotal when this enemy's loot is spawned.
		/// </summary>
		public int goldCount;

		public AudioClip hit1;
		public AudioClip hit2;
		public AudioClip hit3;
		public AudioClip hit4;
		public AudioClip hit5;
		public AudioClip hit6;
		public AudioClip kick1;
		public AudioClip dieSound1;
		public AudioClip dieSound2;
		public AudioClip dieSound3;
		public AudioClip dieSound4;
		public AudioClip dieSound5;

		private bool isUseSword;
		public GameObject sword;
		public Sprite sword1;
		public Sprite sword2;
		public Sprite sword3;

		public AudioClip swordPlash;
		public AudioClip swordBlood;
		public ButtonAction ButtonAction;
		public int CurrentEnemyBlood {
				get{ return currentHealth;}
				set{ currentHealth=value;}
		}
		/// <summary>
		/// Captured at Start so EnemyDie can undo the white tint set by the fire branch.
		/// </summary>
		private Color defaultColor;
		// Use this for initialization
		void Start ()
		{
				defaultColor = this.GetComponent<SpriteRenderer> ().color;
				ButtonAction = GameObject.Find ("ButtonAction").GetComponent<ButtonAction> ();
				// With ints Random.Range excludes the upper bound, giving 1..99; its 24 multiples
				// of 4 make roughly one enemy in four a sword user, and Random.Range(1, 4) then
				// picks one of three sword sprites.
				int ranUseSword = Random.Range (1, 100);
				if (ranUseSword % 4 == 0) {
						isUseSword = true;
						int ran = Random.Range (1, 4);
						switch (ran) {
						case 1:
								sword.GetComponent<SpriteRenderer> ().sprite = sword1;
								break;
						case 2:
								sword.GetComponent<SpriteRenderer> ().sprite = sword2;
								break;
						case 3:
								sword.GetComponent<SpriteRenderer> ().sprite = sword3;
								break;
						}
				}
				// Looked up once by tag; StartTrace reads its position every frame, so a
				// Player-tagged object must exist when the enemy starts.
				player = GameObject.FindGameObjectWithTag ("Player");
				currentHealth = maxHealth;
				// cache some components
				_animator = GetComponent<Animator> ();
				_controller = GetComponent<CharacterController2D> ();
				// listen to some events for illustration purposes
				_controller.onControllerCollidedEvent += onControllerCollider;
				_controller.onTriggerEnterEvent += onTriggerEnterEvent;
				_controller.onTriggerExitEvent += onTriggerExitEvent;
		}

		public bool isBulletDamage;
		#region Event Listeners

		void onTriggerEnterEvent (Collider2D col)
		{			
				//trace and define when to die...
				if (col.name.IndexOf ("BGDie") >= 0) {
						Destroy (gameObject);
				} else if (col.name.IndexOf ("ColliderKill") >= 0) {
						isBack = false;
				}
				// A non-bomb small bullet only sets flags; Update's isFloor branch applies the
				// damage once. The collider must carry a BulletDestroyScript.
				if (col.name.IndexOf ("BulletSmall") >= 0 && !col.gameObject.GetComponent<BulletDestroyScript> ().isBomb) {
						isFloor = true;
						isBulletDamage = true;
				} 
		}

		void onTriggerExitEvent (Collider2D col)
		{
				if (col.name.IndexOf ("MinBoundCamera") >= 0) {
				}
		}
		#endregion
		/// <summary>
		/// Set only on contact with a Fire collider and not cleared in this class, so any later
		/// power contact on this enemy takes the instant-kill branch.
		/// </summary>
		bool isFire = false;
		/// <summary>
		/// One-shot guard so InstanceGold pays out only once.
		/// </summary>
		bool isInstanceGold = false;
		/// <summary>
		/// Runs every physics step while overlapping; because of the else-if chain, a name matching
		/// several keywords is handled only by the first match.
		/// </summary>
		void OnTriggerStay2D (Collider2D col)
		{
				if (col.name.IndexOf ("PowerOut") >= 0
						|| col.name.IndexOf ("Thunder") >= 0
						|| col.name.IndexOf ("Fire") >= 0) {
						isPower = true;
						if (col.name.IndexOf ("Fire") >= 0) {
								isFire = true;
						}
				} else if (col.name.IndexOf ("BulletSmall") >= 0) {
						//damage from the gun fire shot enemy .
						if (!col.gameObject.GetComponent<BulletDestroyScript> ().isBomb) {
								isFloor = true;
								isBulletDamage = true;
						}
				} else if (col.name.IndexOf ("Player") >= 0) {
						// Player contact is rate limited twice, by 1 / hitRateLight between checks
						// and 1 / effectSpawRateLight between effects, e.g. hitRateLight 2 allows
						// one hit every 0.5 s.
						if (Time.time >= timeToHitLight) {
								timeToHitLight = Time.time + 1 / hitRateLight;
								if (Time.time >= timetoSpawEffectLight) {
										timetoSpawEffectLight = Time.time + 1 / effectSpawRateLight;
										// What the player suffers depends on the attack animation
										// the enemy is in at the moment of contact.
										AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo (0);
										InstanceHitCombo (stateInfo, col.gameObject);
								}
						}
				} else if (col.name.IndexOf ("RocketExplore") >= 0) {
						isFloor = true;
						isBulletDamage = true;
				}
		}

		/// <summary>
		/// Nothing happens while the player is dead or floored or the enemy is dying or getting up.
		/// hit1, kick2 and kick5 hit the stomach for 3, hit6 and kick6 floor the player for 30,
		/// each giving 1 mana; kick1, kick3, kick4, hit2 to hit5 and sword1 to sword3 hit the head
		/// for 5 and give 2 mana. Any other state deals nothing.
		/// </summary>
		void InstanceHitCombo (AnimatorStateInfo stateInfo, GameObject col)
		{
				Animator playerAnimator = col.GetComponent<Animator> ();
				AnimatorStateInfo playerStateInfo = playerAnimator.GetCurrentAnimatorStateInfo (0);
				if (!playerStateInfo.IsName ("PlayerDie") && !playerStateInfo.IsName ("Floor")
						&& !stateInfo.IsName ("PlayerDie") && !stateInfo.IsName ("GetUp")) {
						if (stateInfo.IsName ("hit1") || stateInfo.IsName ("hit6")
								|| stateInfo.IsName ("kick2") || stateInfo.IsName ("kick5") || stateInfo.IsName ("kick6")
								) {
								if (stateInfo.IsName ("hit6") || stateInfo.IsName ("kick6")) {
										// Effects sit 0.3 above the player here and 0.8 above for
										// head hits.
										InstanceHitLight1 (col.transform, 1f, 0.3f);
										InstanceBloodHight (col.transform, 1f, 0.3f);
										col.gameObject.GetComponentInChildren<PlayerAction> ().isFloor = true;
										col.gameObject.GetComponentInChildren<PlayerAction> ().CurrenBlood -= damageFinish;
										col.gameObject.GetComponentInChildren<PlayerAction> ().CurrenManaPower += 1;
								} else {
										InstanceHitLight1 (col.transform, 1f, 0.3f);
										InstanceBloodHight (col.transform, 1f, 0.3f);
										col.gameObject.GetComponentInChildren<PlayerAction> ().isStomach = true;
										col.gameObject.GetComponentInChildren<PlayerAction> ().CurrenBlood -= damageStomach;
										col.gameObject.GetComponentInChildren<PlayerAction> ().CurrenManaPower += 1;
								}
								// kick6 passes both this check and the kick6 one below, so it
								// plays both the hit6 and hit4 clips.
								if (stateInfo.IsName ("hit6") || stateInfo.IsName ("kick6")) {
										GetComponent<AudioSource> ().PlayOneShot (hit6);
								}
								if (stateInfo.IsName ("hit1")) {
										GetComponent<AudioSource> ().PlayOneShot (hit1);
								}
								if (stateInfo.IsName ("kick2")) {
										GetComponent<AudioSource> ().PlayOneShot (hit2);
								}
								if (stateInfo.IsName ("kick5")) {
										GetComponent<AudioSource> ().PlayOneShot (hit3);
								}
								if (stateInfo.IsName ("kick6")) {
										GetComponent<AudioSource> ().PlayOneShot (hit4);
								}
						} else if (stateInfo.IsName ("kick1") || stateInfo.IsName ("kick3") || stateInfo.IsName ("kick4")
								|| stateInfo.IsName ("hit2") || stateInfo.IsName ("hit3")
								|| stateInfo.IsName ("hit4") || stateInfo.IsName ("hit5")
								|| stateInfo.IsName ("sword1") || stateInfo.IsName ("sword2") || stateInfo.IsName ("sword3")
								) {
								if (stateInfo.IsName ("kick1")) {
										GetComponent<AudioSource> ().PlayOneShot (hit1);
								}
								if (stateInfo.IsName ("kick3")) {
										GetComponent<AudioSource> ().PlayOneShot (kick1);
								}
								if (stateInfo.IsName ("kick4")) {
										GetComponent<AudioSource> ().PlayOneShot (kick1);
								}
								if (stateInfo.IsName ("hit2")) {
										GetComponent<AudioSource> ().PlayOneShot (hit2);
								} else if (stateInfo.IsName ("hit3")) {
										GetComponent<AudioSource> ().PlayOneShot (hit3);
								} else if (stateInfo.IsName ("hit4")) {
										GetComponent<AudioSource> ().PlayOneShot (hit4);
								} else if (stateInfo.IsName ("hit5")) {
										GetComponent<AudioSource> ().PlayOneShot (hit5);
								} else if (stateInfo.IsName ("sword1") || stateInfo.IsName ("sword2")
										|| stateInfo.IsName ("sword3")) {
										GetComponent<AudioSource> ().PlayOneShot (swordBlood);
								}
								InstanceHitLight1 (col.transform, 1f, 0.8f);
								InstanceBloodHight (col.transform, 1f, 0.8f);
								col.gameObject.GetComponentInChildren<PlayerAction> ().isHead = true;
								col.gameObject.GetComponentInChildren<PlayerAction> ().CurrenBlood -= damageHead;
								col.gameObject.GetComponentInChildren<PlayerAction> ().CurrenManaPower += 2;
						}
				}
		}

		/// <summary>
		/// Spawns the hit flash at the target, raised by marginY, and removes it after 0.5 s; with
		/// isBack it shifts right by half marginX, otherwise it is mirrored and shifted left. E.g.
		/// margins 1 and 0.3 with isBack put it 0.5 right and 0.3 up.
		/// </summary>
		void InstanceHitLight1 (Transform colTransform, float marginX, float marginY)
		{
				Vector3 pos = colTransform.position;
				GameObject hit = (GameObject)Instantiate (hitLight1, pos, transform.localRotation);
				if (isBack) {
						hit.transform.position = new Vector3 (hit.transform.position.x + marginX / 2, 
						                                      hit.transform.position.y + marginY, hit.transform.position.z);
				} else {
						hit.transform.localScale =
							new Vector3 (-hit.transform.localScale.x,
							            hit.transform.localScale.y, 
							            hit.transform.localScale.z);
						hit.transform.position = new Vector3 (hit.transform.position.x - marginX / 2, 
						                                      hit.transform.position.y + marginY, hit.transform.position.z);
				}
				Destroy (hit, 0.5f);
		}

		/// <summary>
		/// Spawns the death blood at the enemy, enlarged 1.5 times in x and y, and removes it after
		/// 3 s.
		/// </summary>
		void InstanceBloody ()
		{
				GameObject blood = (GameObject)Instantiate (bloodDie, transform.position, transform.localRotation);
				blood.transform.localScale = new Vector3 (blood.transform.localScale.x * 1.5f,
				                                          blood.transform.localScale.y * 1.5f,
				                                          blood.transform.localScale.z);
				Destroy (blood, 3f);
		}

		/// <summary>
		/// Like InstanceHitLight1 but with the full marginX, mirroring on the isBack branch
		/// instead, and a 0.3 s lifetime.
		/// </summary>
		void InstanceBloodHight (Transform colTransform, float marginX, float marginY)
		{
				Vector3 pos = colTransform.position;
				GameObject bloodhit = (GameObject)Instantiate (bloodHight, pos, transform.localRotation);
				if (!isBack) {
						bloodhit.transform.position = new Vector3 (bloodhit.transform.position.x - marginX, 
						                                           bloodhit.transform.position.y + marginY, bloodhit.transform.position.z);
				} else {
						bloodhit.transform.localScale =
							new Vector3 (-bloodhit.transform.localScale.x,
							            bloodhit.transform.localScale.y, 
							            bloodhit.transform.localScale.z);
						bloodhit.transform.position = new Vector3 (bloodhit.transform.position.x + 
						                                           marginX, 
						                                           bloodhit.transform.position.y + marginY, 
						                                           bloodhit.transform.position.z);
				}
				Destroy (bloodhit, 0.3f);
		}

		void onControllerCollider (RaycastHit2D hit)
		{
				if (hit.normal.y == 1f) {
						return;
				}				
		}

		// the Update loop contains a very simple example of moving the character around and controlling the animation
		void Update ()
		{
				// Starting from the controller's velocity lets vertical speed keep accumulating
				// under gravity across frames.
				_velocity = _controller.velocity;
				// isDestroy is set by EnemyDie, so a dying enemy neither moves nor reacts until it
				// is destroyed.
				if (isDestroy) {
						normalizedHorizontalSpeed = 0;
						return;			
				}
				// Being floored cancels the walk speed, though a later branch can still set a
				// knockback speed.
				AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo (0);
				if (stateInfo.IsName ("Floor")) {
						normalizedHorizontalSpeed = 0;													
				}
				
				// Runs before the hit branches, so facing, isBack and isRun are refreshed and
				// attacks may start even while the enemy is being hit.
				StartTrace ();
				// Knockback moves the enemy away from the player at 0.2 of runSpeed (1.6 units per
				// second by default) and sets the same facing StartTrace gives for that side.
				if (isStomach) {				
						if (!isBack) {
								normalizedHorizontalSpeed = 0.2f;
								if (transform.localScale.x < 0)
										transform.localScale =
											new Vector3 (-transform.localScale.x,
							             transform.localScale.y, transform.localScale.z);
						} else {
								normalizedHorizontalSpeed = -0.2f;	
								if (transform.localScale.x > 0)
										transform.localScale =
											new Vector3 (-transform.localScale.x,
							             transform.localScale.y, transform.localScale.z);
						}
						// Called every frame while isStomach stays true, so several PlayHit
						// coroutines can be pending; the first to finish clears the flag and
						// checks for death.
						StartCoroutine (PlayHit ("Stomach", 1));
				} else if (isPower) {
						// Power hits stop the chase and push back at 0.8 of runSpeed, taking 10
						// health each time the shared timeToHit gate opens, e.g. hitRate 2 gives
						// 10 damage per 0.5 s.
						isRun = false;
						if (!isFire) {
								if (!isBack) {
										normalizedHorizontalSpeed = 0.8f;
										if (transform.localScale.x < 0)
												transform.localScale =
													new Vector3 (-transform.localScale.x,
								             transform.localScale.y, transform.localScale.z);
								} else {
										normalizedHorizontalSpeed = -0.8f;	
										if (transform.localScale.x > 0)
												transform.localScale =
													new Vector3 (-transform.localScale.x,
								             transform.localScale.y, transform.localScale.z);
								}
								StartCoroutine (PlayHit ("Stomach", 4));
								if (Time.time >= timeToHit) {
										timeToHit = Time.time + 1 / hitRate;
										if (Time.time >= timetoSpawEffect) {
												CurrentEnemyBlood -= 10;
												timetoSpawEffect = Time.time + 1 / effectSpawRate;											
												InstanceHitLight1 (transform, 0, 0);
										}
								}
						} else {
								//kick by body...enemy die...
								CurrentEnemyBlood -= 1000;
								normalizedHorizontalSpeed = 0f;
								this.GetComponent<SpriteRenderer> ().color = Color.white;
								StartCoroutine (PlayHit ("FireKickHeart", 4));
						}
				} else if (isHead) {
						if (!isBack) {
								normalizedHorizontalSpeed = 0.2f;
								if (transform.localScale.x < 0)
										transform.localScale =
											new Vector3 (-transform.localScale.x,
							             transform.localScale.y, transform.localScale.z);
						} else {
								normalizedHorizontalSpeed = -0.2f;	
								if (transform.localScale.x > 0)
										transform.localScale =
											new Vector3 (-transform.localScale.x,
							             transform.localScale.y, transform.localScale.z);
						}
						StartCoroutine (PlayHit ("Head", 2));
				} else if (isFloor) { 
						if (!isDestroy) {
										if (!isBack) {
												normalizedHorizontalSpeed = 0.5f;
												if (transform.localScale.x < 0)
														transform.localScale =
																new Vector3 (-transform.localScale.x,
																			transform.localScale.y, transform.localScale.z);
										} else {
												normalizedHorizontalSpeed = -0.5f;	
												if (transform.localScale.x > 0)
														transform.localScale =
																new Vector3 (-transform.localScale.x,
																			transform.localScale.y, transform.localScale.z);
										}
						}						
						// Until the animator reaches Floor, vertical speed is reset each frame to
						// sqrt(0.1 * 25) ≈ 1.58, a small hop before gravity is added below.
						if (!stateInfo.IsName ("Floor")) {
								_velocity.y = Mathf.Sqrt (0.1f * -gravity);
						}
						StartCoroutine (PlayHit ("Floor", 3));
						//GUN-DAMAGE

						if (isBulletDamage) {
								// Damage depends on the player's current weapon id: 7 or 8 deal
								// 40, 12 deals 10, all others 60. E.g. 100 health after two 60
								// hits is −20, and the enemy dies when the Floor PlayHit ends;
								// clearing the flag applies each bullet once.
								if (ButtonAction.listWeapon [ButtonAction.weaponIndex] == 7
										|| ButtonAction.listWeapon [ButtonAction.weaponIndex] == 8) {
										CurrentEnemyBlood -= 40;
								} else if (ButtonAction.listWeapon [ButtonAction.weaponIndex] == 12) {
										CurrentEnemyBlood -= 10;
								} else {
										CurrentEnemyBlood -= 60;
								}
								isBulletDamage = false;
								InstanceBloodHight (transform, 0.3f, 0.3f);
						}						
				} else if (isRun) {
						// Only the Idle state starts a run: −1 heads left toward a player on the
						// left, +1 when isBack. Once in Run, the last speed is kept until another
						// branch changes it.
						AnimatorStateInfo currentState = _animator.GetCurrentAnimatorStateInfo (0);
						if (currentState.IsName ("Idle")) {
								if (!isBack) {
										normalizedHorizontalSpeed = -1f;
								} else {
										normalizedHorizontalSpeed = 1f;						
								}
								if (_controller.isGrounded) {										
										_animator.Play (Animator.StringToHash ("Run"));
								}
						}
				} else {
						// Reached when StartTrace finds the player within 0.7: stop and, if
						// grounded, return to Idle.
						normalizedHorizontalSpeed = 0;
						AnimatorStateInfo currentState = _animator.GetCurrentAnimatorStateInfo (0);
						if (currentState.IsName ("Idle") || currentState.IsName ("Run")) {
								if (_controller.isGrounded) {										
										_animator.Play (Animator.StringToHash ("Idle"));
								}
						}
				}
				float smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
				// Each frame velocity.x moves a fraction deltaTime * damping of the remaining gap,
				// e.g. grounded at 60 fps 0.0167 * 20 ≈ 0.33; Lerp clamps that fraction to 1 on
				// slow frames.
				_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
				_velocity.y += gravity * Time.deltaTime;
				// move takes a displacement, hence the multiply by deltaTime.
				_controller.move (_velocity * Time.deltaTime);				
		}

		private bool isUseKick_1;
		private bool isUseKick_2;

		//START-ENEMY-TRACE-PLAYER
		void StartTrace ()
		{
				// Once the static PlayerAction.isDestroy is set, no attacks roll and isRun, isBack
				// and facing keep their last values.
				if (PlayerAction.isDestroy) {
						return;
				}
				//TRACE AND KILL THE PLAYER			
				float distance = this.transform.position.x - player.transform.position.x;
				// distance is enemy x minus player x, so positive means the player is on the left;
				// sword users redraw a reach between 1 and 4 every frame, others use 1.5.
				float distanceMin = 1.5f;
				if (isUseSword) {
						distanceMin = Random.Range (1.0f, 4.0f);
				}
				if (Mathf.Abs (distance) <= distanceMin) {
						int ran = Random.Range (1, maxRange);
						if (ran % startHit == 0) {
								// Combo ids 1..8 select EnemyCombo's eight attacks; sword users
								// reroll 1..3 for EnemySword.
								int ranCombo = Random.Range (1, 9);								
								AnimatorStateInfo currentState = _animator.GetCurrentAnimatorStateInfo (0);
								if (!currentState.IsName ("PlayerDie")) {
										if (Time.time >= timeToHit) {
												timeToHit = Time.time + 1 / hitRate;
												if (Time.time >= timetoSpawEffect) {
														timetoSpawEffect = Time.time;
														if (!isUseSword) {
																EnemyCombo (ranCombo);
														} else {
																ranCombo = Random.Range (1, 4);
																EnemySword (ranCombo);
														}																			
												}
										}
								}					
						}				
				}
				// Within 0.7 on either side the enemy stops; farther out it runs and turns toward
				// the player, with isBack true when the player is at or right of it.
				if (distance <= 0.7f && distance >= -0.7f) {
						isRun = false;
				} else {
						isRun = true;						
						distance = this.transform.position.x - player.transform.position.x;
						if (distance > 0) {
								if (transform.localScale.x < 0)
										transform.localScale =
											new Vector3 (-transform.localScale.x,
							             transform.localScale.y, transform.localScale.z);
								isBack = false;
						} else {
								if (transform.localScale.x > 0)
										transform.localScale =
											new Vector3 (-transform.localScale.x,
							             transform.localScale.y, transform.localScale.z);
								isBack = true;						
						}
				}
		}

		void EnemyDie (bool isFinish)
		{		
				// Setting isDestroy first makes Update and PlayHit ignore this enemy from here on.
				isDestroy = true;
				// Random.Range(1, 6) gives 1..5, one death clip for each.
				int ranSound = Random.Range (1, 6);
				switch (ranSound) {
				case 1:
						GetComponent<AudioSource> ().PlayOneShot (dieSound1);
						break;
				case 2:
						GetComponent<AudioSource> ().PlayOneShot (dieSound2);
						break;
				case 3:
						GetComponent<AudioSource> ().PlayOneShot (dieSound3);
						break;
				case 4:
						GetComponent<AudioSource> ().PlayOneShot (dieSound4);
						break;
				case 5:
						GetComponent<AudioSource> ().PlayOneShot (dieSound5);
						break;
				}
				this.GetComponent<SpriteRenderer> ().color = defaultColor;
				// Cancelling pending PlayHit coroutines keeps them from clearing flags or calling
				// EnemyDie again; the 1.65 s delay lets the death animation play before removal.
				StopAllCoroutines ();
				_animator.Play (Animator.StringToHash ("PlayerDie"));
				Destroy (gameObject, 1.65f);
				InstanceBloody ();
				InstanceGold ();
		}

		void InstanceGold ()
		{
				// Gold and fairy dust clones live 1.5 s, and this enemy's goldCount and one kill
				// are added to ButtonAction's totals.
				if (!isInstanceGold) {					
						GameObject goldClone = (GameObject)Instantiate (gold, transform.position, transform.localRotation);
						GameObject fairyDustClone = (GameObject)Instantiate (fairyDust, transform.position, transform.localRotation);
						Destroy (goldClone, 1.5f);	
						Destroy (fairyDustClone, 1.5f);			
						isInstanceGold = true;
						ButtonAction.goldTotal += goldCount;
						ButtonAction.enemyTotal += 1;
				}
		}
		//END-ENEMY-TRACE-PLAYER
		private IEnumerator PlayHit (string animName, int kind)
		{			
				// Plays the hit animation, waits the reported state length plus 0.65 s, then
				// clears the flag named by kind (1 stomach, 2 head, 3 floor, 4 the static isPower)
				// and calls EnemyDie if health is zero or below.
				_animator.Play (Animator.StringToHash 
					(animName));
				AnimatorStateInfo theAnimationState = 
					_animator.GetCurrentAnimatorStateInfo (0);
				yield return new WaitForSeconds (theAnimationState.length + 0.65f);
				if (kind == 1) {
						isStomach = false;
						if (CurrentEnemyBlood <= 0) {
								if (!isDestroy) {
										EnemyDie (false);
								} 
						}
				} else if (kind == 2) {
						isHead = false;
						if (CurrentEnemyBlood <= 0) {
								if (!isDestroy) {
										EnemyDie (false);
								} 
						}
				} else if (kind == 3) {
						isFloor = false;
						if (CurrentEnemyBlood <= 0) {
								if (!isDestroy) {
										//killed when enemy is flat...
										EnemyDie (true);
								} 
						}					
				} else if (kind == 4) {
						isPower = false;
						if (CurrentEnemyBlood <= 0) {
								if (!isDestroy) {
										EnemyDie (true);
								} 
						}					
				}
		}

		void EnemyCombo (int comboKind)
		{
				// hit1, hit6, kick6 and kick2 later count as stomach or finisher hits in
				// InstanceHitCombo; hit5, hit2, kick1 and kick4 count as head hits.
				switch (comboKind) {
				case 1:
						_animator.Play (Animator.StringToHash ("hit5"));						
						break;
				case 2:
						_animator.Play (Animator.StringToHash ("kick6"));						
						break;
				case 3:
						_animator.Play (Animator.StringToHash ("hit1"));						
						break;
				case 4:
						_animator.Play (Animator.StringToHash ("hit6"));						
						break;
				case 5:
						_animator.Play (Animator.StringToHash ("hit2"));						
						break;
				case 6:
						_animator.Play (Animator.StringToHash ("kick1"));						
						break;
				case 7:
						_animator.Play (Animator.StringToHash ("kick4"));						
						break;
				case 8:
						_animator.Play (Animator.StringToHash ("kick2"));						
						break;
				}
		}

		void EnemySword (int swordKind)
		{
				// The swing clip plays for every sword attack; the blood clip comes from
				// InstanceHitCombo only if the swing connects.
				GetComponent<AudioSource> ().PlayOneShot (swordPlash);
				switch (swordKind) {
				case 1:						
						_animator.Play (Animator.StringToHash ("sword1"));						
						break;
				case 2:
						_animator.Play (Animator.StringToHash ("sword2"));						
						break;
				case 3:
						_animator.Play (Animator.StringToHash ("sword3"));
						break;
				}
		}
}
