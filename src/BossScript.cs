/*
 * Runs a boss enemy. Update moves it through a 2D character controller, turns it toward the player
 * and rolls a random skill at a timed rate. Trigger callbacks from that controller lower health
 * through CurrentBossBlood, which redraws a sliding health bar and, at zero or below, starts the
 * death coroutines, after which Update returns at once. Horizontal speed and skill choice depend
 * on which Animator state is playing. Start must run first, because it caches the controller, the
 * animator and the bar bounds that every later method reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossScript : MonoBehaviour
{
    [HideInInspector]
    private float normalizedHorizontalSpeed;

    private CharacterController2D _controller;
    private Animator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;
    public GameObject player;
    /// <summary>
    /// Calls per second at which Update may try a skill. The effectSpawRate gate must also pass, so
    /// the slower of the two intervals wins: hitRate 2 and effectSpawRate 10 give one roll every
    /// 0.5 s. A hitRate of 0 makes 1f / 0 infinite, so no roll follows the first.
    /// </summary>
    public float hitRate;
    /// <summary>
    /// Time.time stamps that the next effect roll and the next hit check must reach. Both start at
    /// 0, so the first Update in a level scene passes both gates.
    /// </summary>
    private float timetoSpawEffect;
    private float timeToHit;
    public GameObject firePlashOb;
    public GameObject bossFireOb;
    public GameObject bossIceRockOb;
    public GameObject exploseBoss;
    public GameObject thunderSky1;
    public GameObject thunderSky2;
    public GameObject thunderSky3;
    public float gravity = -25f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; 
    public float inAirDamping = 5f;
    public float jumpHeight = 3f;

    public bool isRun = true;
    public float Damage = 10f;
    public float effectSpawRate = 10f;
    public float maxHealth = 250f;
    /// <summary>
    /// Writing this field directly skips the bar redraw and the death check. Only the
    /// CurrentBossBlood setter does both.
    /// </summary>
    public float currentHealth;
	
	/// <summary>
	/// Bar geometry cached by Start: cacheY keeps the bar's y fixed, maxXvalue is its x at full
	/// health, and minXValue is that x minus the bar width, its x at zero health.
	/// </summary>
	private float cacheY;
	private float minXValue;
	private float maxXvalue;
	private RectTransform healthTransform;

	public GameObject hpBlood;
    /// <summary>
    /// Set by damaging hits. While it holds, Update pushes the boss slowly away from the player,
    /// and PlayDamage clears it 0.8 s later.
    /// </summary>
    public bool isDamge;
    public GameObject bloodHight;
    /// <summary>
    /// Latch that stops the death coroutine from starting twice and stops Update once death begins.
    /// </summary>
    private bool isDestroy;
    public AudioClip hiddenSound;
    public AudioClip plashSound;
    public AudioClip fireSound;
    /// <summary>
    /// Static, so every boss instance shares it. It multiplies both parts of the fire plash force.
    /// </summary>
    public static float plashSpeed = 3.8f;
    /// <summary>
    /// True only in scene index 0. There every trigger contact is ignored.
    /// </summary>
    private bool isShowUp;
    /// <summary>
    /// True when the player's x is greater than the boss's. It picks the sign of movement and the
    /// mirroring of hit lights.
    /// </summary>
    private bool isBack;
	public GameObject hitLight1;

    /// <summary>
    /// Setting this redraws the health bar and starts the death coroutine once, when health first
    /// drops to 0 or below.
    /// </summary>
    public float CurrentBossBlood
    {
        get
        {
            return currentHealth;
        }
        set
        {
            currentHealth = value;
			ShowHPBar ();
			if(currentHealth <= 0 && !isDestroy)
            {
                StartCoroutine(BossDie());
            }
        }
    }
    /// <summary>
    /// With the bounds from Start, maxHealth 250, bar width 200 and start x 0, health 125 maps to
    /// (125 * 200 / 250) - 200 = -100.
    /// </summary>
    private void ShowHPBar()
    {

		// Convert input value to Bar scale
		float x = MapValue(currentHealth, 0, maxHealth, minXValue, maxXvalue);

		// Update the bar
		StartCoroutine(CoolShowHP(healthTransform.localPosition.x, x));
    }
	
	/// <summary>
	/// Moves the bar left 8 units per step until the next step would pass the target. From -90
	/// toward -100 it sets -90, then -98, then stops, so it ends within 8 units of the target. If
	/// the target lies to the right, as when health rises, the loop never runs. Each health change
	/// starts its own copy from wherever the bar is at that moment.
	/// </summary>
	private IEnumerator CoolShowHP(float currentXPos, float nextXpos)
	{
        float positionX = currentXPos;

        while (positionX >= nextXpos)
		{
            healthTransform.localPosition = new Vector3(positionX, cacheY);
            yield return new WaitForSeconds(0.001f);
            positionX -= 8f;
        }
    }
	
	/// <summary>
	/// Linear map. It divides by inMax - inMin, so maxHealth must not be 0.
	/// </summary>
	private float MapValue(float x, float inMin, float inMax, float outMin, float outMax) 
	{
	    return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
	}

    // Use this for initialization
    void Start()
    {
        // Scene index 0 plays only the entry walk. Other scenes get facing, skills and chasing in
        // Update.
        if (Application.loadedLevel == 0)
        {
            isShowUp = true;
        }
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();
        // Assigned to the field, not the property, so no bar animation or death check runs at
        // spawn.
        currentHealth = maxHealth;
        // The health setter later reads healthTransform, so hpBlood must be assigned wherever the
        // boss can take damage.
        if (hpBlood != null)
        {
			healthTransform = hpBlood.GetComponent<RectTransform>();

			cacheY = healthTransform.localPosition.y;
			maxXvalue = healthTransform.localPosition.x;
			minXValue = healthTransform.localPosition.x - healthTransform.rect.width;
        }

        // The controller reports its collisions and triggers through these events. Damage comes
        // only through onTriggerEnterEvent.
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;
    }

    private void onControllerCollider(RaycastHit2D hit)
    {
		if(hit.normal.y == 1)
        {
            return;
        }
    }
    private void onTriggerEnterEvent(Collider2D col)
    {
        if (isShowUp)
        {
            return;
        }
		// Name tests run in order and use substrings except for three exact names. A collider
		// whose name contains "Player" always takes this branch and never damages the boss.
		if(col.name.IndexOf("Player") >=0)
        {
            AnimatorStateInfo bossState = _animator.GetCurrentAnimatorStateInfo(0);
            Animator animator = col.GetComponent<Animator>();
            AnimatorStateInfo playerStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            // The fire effect appears only while the boss is in its fire state and the player is
            // in none of the listed states.
            if (bossState.IsName("bossfire") && !playerStateInfo.IsName("Floor") && !playerStateInfo.IsName("PlayerDie") && !playerStateInfo.IsName("GetUp") && !playerStateInfo.IsName("power") && !playerStateInfo.IsName("thunder") && !playerStateInfo.IsName("FireKick"))
            {
                GameObject fireOB = (GameObject)Instantiate(bossFireOb, col.transform.position, transform.rotation);
                // Raised 1.5 above the player, and mirrored below when the boss's x scale is
                // negative, so it faces the boss's way.
                fireOB.transform.position = new Vector3(fireOB.transform.position.x, fireOB.transform.position.y + 1.5f, fireOB.transform.position.z);
                if (transform.localScale.x < 0)
                {
                    fireOB.transform.localScale = new Vector3(-fireOB.transform.localScale.x, fireOB.transform.localScale.y, fireOB.transform.localScale.z);
                }
                Destroy(fireOB, 1);
            }
        }
		else
		if(col.name.IndexOf("PowerOut") >= 0 || col.name.IndexOf("Thunder") >= 0 || col.name == "Fire(Clone)")
		{
			// Decrement through the property reads health and then sets health minus 1. That
			// redraws the bar and may start the death sequence.
			CurrentBossBlood--;
			isDamge = true;
			// Zero margins and the boss's own transform, so the light appears at the boss's
			// position.
			InstanceHitLight1(transform, 0, 0);

		}
        else if (col.name == "BulletSmall(Clone)")
        {
            // Exact name match. A bullet named any other way falls through to the next tests.
            CurrentBossBlood -= 5;
            isDamge = true;
        }
        else if (col.name.IndexOf("RocketExplore") >= 0)
        {
            CurrentBossBlood -= 10;
            isDamge = true;
        }
        else if (col.name == "BulletSmallAK")
        {
            // 0.2 per hit, so 1250 of these hits are needed to empty the default 250 health.
            CurrentBossBlood -= 0.2f;
            isDamge = true;
        }
    }

    private void onTriggerExitEvent(Collider2D col)
    {
        if (col.name.IndexOf("MinBoundCamera") >= 0)
        {
        }
    }
    #region boss die
    /// <summary>
    /// Three sky-thunder effects at double scale last 3 s. Then eight explosions follow, 0.5 s
    /// apart, for about 4 s in all.
    /// </summary>
    IEnumerator ExplosionBoss()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        GameObject thunder1 = (GameObject)Instantiate(thunderSky1, new Vector3(transform.position.x, transform.position.y, 0), thunderSky1.transform.rotation);
        thunder1.transform.localScale = new Vector3(2, 2, 2);
        GameObject thunder2 = (GameObject)Instantiate(thunderSky2, new Vector3(transform.position.x, transform.position.y, 0), thunderSky2.transform.rotation);
        thunder2.transform.localScale = new Vector3(2, 2, 2);
        GameObject thunder3 = (GameObject)Instantiate(thunderSky3, new Vector3(transform.position.x, transform.position.y, 0), thunderSky3.transform.rotation);
        thunder3.transform.localScale = new Vector3(2, 2, 2);
        Destroy(thunder1, 3);
        Destroy(thunder2, 3);
        Destroy(thunder3, 3);
        for (int i = 0; i < 8; i++)
        {

            // For i = 0 the range collapses to the boss position itself. Later steps spread up and
            // right by up to i * 0.3, so i = 4 reaches 1.2.
            if (i < 5)
            {
                float posX = UnityEngine.Random.Range(transform.position.x, transform.position.x + (i * 0.3f));
                float posY = UnityEngine.Random.Range(transform.position.y, transform.position.y + (i * 0.3f));
                GameObject explosionOb = (GameObject)Instantiate(exploseBoss, new Vector3(posX, posY, 0), exploseBoss.transform.rotation);
                Destroy(explosionOb, 1);
            }
            else
            {
                // Steps 5 to 7 scatter between the boss position and a point down and left by i *
                // 0.3, from 1.5 to 2.1.
                float posX = UnityEngine.Random.Range(transform.position.x, transform.position.x - (i * 0.3f));
                float posY = UnityEngine.Random.Range(transform.position.y, transform.position.y - (i * 0.3f));
                GameObject explosionOb = (GameObject)Instantiate(exploseBoss, new Vector3(posX, posY, 0), exploseBoss.transform.rotation);
                Destroy(explosionOb, 1);
            }
            yield return new WaitForSeconds(0.5f);
        }
       
    }

    IEnumerator BossDie()
    {
        // Set before anything else, so further hits cannot restart death and Update stops
        // steering.
        isDestroy = true;
        StartCoroutine(ExplosionBoss());
        StartCoroutine(CoolDie());
        // The reward flag is raised after 2 s, and the boss is destroyed 3.2 s later, 5.2 s after
        // death began. By then the 4 s explosion loop and the 4.6 s blink loop have both finished.
        yield return new WaitForSeconds(2);
    
        ButtonAction.isShowReward = true;
        Destroy(gameObject, 3.2f);
    }

    /// <summary>
    /// Twenty 0.23 s steps, 4.6 s in total. Even steps set z to 1000 and tint white, odd steps set
    /// z to 0 and tint red. Step 19 is odd, so the loop ends at z 0 in red.
    /// </summary>
    IEnumerator CoolDie()
    {
        for (int i = 0; i < 20; i++)
        {
            if (i % 2 == 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, 1000f);
                GetComponent<SpriteRenderer>().color = Color.white;
                yield return new WaitForSeconds(0.23f);
            }
            else
            {
                 transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
                GetComponent<SpriteRenderer>().color = Color.red;
                 yield return new WaitForSeconds(0.23f);
            }
        }
    }
    #endregion

    IEnumerator Hidden()
    {
        _animator.Play(Animator.StringToHash("bosshidden"));
        yield return new WaitForSeconds(0.5f);
        float XRange = UnityEngine.Random.Range(-10.3f, 10.3f);
        // Teleports to a random x in [-10.3, 10.3] at z 1000, the same depth CoolDie uses.
        // ActionSkill's other skills set z back to 0 before acting.
        transform.position = new Vector3(XRange, transform.position.y, 1000f);
    }

    /// <summary>
    /// Starts the plash animation, and after 0.5 s spawns ice rocks or a fire plash.
    /// </summary>
    IEnumerator Plash(bool isIce)
    {
        _animator.Play(Animator.StringToHash("bossplash"));
        yield return new WaitForSeconds(0.5f);
        if (isIce)
        {
            createIceRock();
        }
        else
        {
            createFirePlash();
        }
    }

    /// <summary>
    /// Runs only while standing; Range(1, 100) gives 1..99. The checks run in order, so 60 counts
    /// as %12 and 90 as %15; of the multiples of 20, only 60 is caught first, so 20, 40 and 80
    /// roll the fire breath.
    /// </summary>
    private void ActionSkill()
    {
        int randomRate = UnityEngine.Random.Range(1, 100);
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("bossstand"))
        {
            if (randomRate % 12 == 0)
            {
                GetComponent<AudioSource>().PlayOneShot(hiddenSound);
                StartCoroutine(Hidden());
            }
            else if (randomRate % 15 == 0)
            {
                // Range(0, 10) gives 0 to 9, so the five even values choose ice and the five odd
                // ones choose fire.
                int randomPlash = UnityEngine.Random.Range(0, 10);
                // z returns to 0 here and in the branches below, undoing the depth set by Hidden.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                if (randomPlash % 2 == 0)
                {
                    StartCoroutine(Plash(true));
                }
                else
                {
                    StartCoroutine(Plash(false));
                }
            }
            else if (randomRate % 6 == 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                _animator.Play(Animator.StringToHash("bosswalk"));
            }
            else if (randomRate % 20 == 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                GetComponent<AudioSource>().PlayOneShot(fireSound);
                _animator.Play(Animator.StringToHash("bossfire"));
            }
        }
    }

    void Update()
    {
        if (isDestroy)
        {
            return;
        }
        Debug.Log("Boss blood : " + CurrentBossBlood);
        // Starts from the controller's stored velocity, so the gravity added below builds up
        // across frames until the controller changes it.
        _velocity = _controller.velocity;
        // Entry walk: while isRun holds, a standing boss walks left at 0.8 of runSpeed. Once the
        // walk clip is 80% played, isRun turns off and the boss stands still.
        if (Application.loadedLevel == 0)
        {
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (isRun)
            {
                if (stateInfo.IsName("bossstand"))
                {
                    normalizedHorizontalSpeed = -0.8f;
                    if (_controller.isGrounded)
                    {
                        _animator.Play(Animator.StringToHash("bosswalk"));
                    }
                }
                else
                {
                    if (stateInfo.IsName("bosswalk") && stateInfo.normalizedTime >= 0.8f)
                    {
                        isRun = false;
                    }
                }
            }
            else
            {
                normalizedHorizontalSpeed = 0f;
                    if (stateInfo.IsName("bossstand") && _controller.isGrounded)
                    {
                    }
            }
        }
        else
        {
            // A positive or zero distance means the player is to the left or level with the boss.
            // Facing changes only in the plash, hidden and stand states, never mid-walk or
            // mid-fire.
            float distanceX = transform.position.x - player.transform.position.x;
            distanceX = transform.position.x - player.transform.position.x;
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("bossplash") || stateInfo.IsName("bosshidden") || stateInfo.IsName("bossstand"))
            {
                // Player on the left or level: x scale is forced positive and isBack cleared. The
                // branch below forces it negative and sets isBack.
                if (distanceX >= 0)
                {
                    if (transform.localScale.x < 0)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                    isBack = false;
                }
                else
                {
                    if (transform.localScale.x > 0)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                    isBack = true;
                }
            }
            // Same entry walk as in scene index 0, run until the walk clip is 80% played.
            if (isRun)
            {
                if (stateInfo.IsName("bossstand"))
                {
                    normalizedHorizontalSpeed = -0.8f;
                    if (_controller.isGrounded)
                    {
                        _animator.Play(Animator.StringToHash("bosswalk"));
                    }
                }
                else
                {
                    if (stateInfo.IsName("bosswalk") && stateInfo.normalizedTime >= 0.8f)
                    {
                        isRun = false;
                    }
                }
            }
            else
            {
                normalizedHorizontalSpeed = 0f;
                    if (stateInfo.IsName("bossstand") && _controller.isGrounded)
                    {
                    }
            }

            // Both gates must pass before a skill roll. A fast hitRate with a slow effectSpawRate
            // rolls at the slower rate.
            if (Time.time >= timeToHit)
            {
                timeToHit = Time.time + 1f / hitRate;
                if (Time.time >= timetoSpawEffect)
                {

                    timetoSpawEffect = Time.time + 1f / effectSpawRate;
                    ActionSkill();
                }

            }
            // After the entry walk, walking chases the player at 0.8 and firing lunges at 1.2,
            // each signed toward the player. Any other state stands still. Damage in walking or
            // standing swaps speed for 0.1 away from the player.
            if (!isRun)
            {
                if (stateInfo.IsName("bosswalk") || stateInfo.IsName("bossfire"))
                {
                    if (!stateInfo.IsName("bossfire"))
                    {
                        if (!isBack)
                        {
                            normalizedHorizontalSpeed = -0.8f;
                            // A new PlayDamage starts each frame while isDamge holds. The first
                            // one to finish clears the flag 0.8 s later.
                            if (isDamge)
                            {
                                normalizedHorizontalSpeed = 0.1f;
                                StartCoroutine(PlayDamage());
                            }
                        }
                        else
                        {
                            normalizedHorizontalSpeed = 0.8f;
                            if (isDamge)
                            {
                                normalizedHorizontalSpeed = -0.1f;
                                StartCoroutine(PlayDamage());
                            }
                        }
                    }
                    else
                    {
                        if (!isBack)
                        {
                            normalizedHorizontalSpeed = -1.2f;
                        }
                        else
                        {
                            normalizedHorizontalSpeed = 1.2f;
                        }
                    }
                }
                else
                {
                    normalizedHorizontalSpeed = 0f;
                    if (!isBack)
                    {
                        if (isDamge)
                        {
                            normalizedHorizontalSpeed = 0.1f;
                            StartCoroutine(PlayDamage());
                        }
                    }
                    else
                    {
                        if (isDamge)
                        {
                            normalizedHorizontalSpeed = -0.1f;
                            StartCoroutine(PlayDamage());
                        }
                    }
                }
            }
        }
        
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
        // The lerp fraction is deltaTime times damping: at 60 fps on the ground, 20 / 60 ≈ 0.33.
        // Walking at -0.8 targets -6.4, so a boss at rest reaches about -2.13 on the first frame.
        _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed , Time.deltaTime * smoothedMovementFactor);

        // apply gravity before moving
        _velocity.y += gravity * Time.deltaTime;


        // Velocity times deltaTime turns into this frame's displacement, and the controller
        // applies it.
        _controller.move(_velocity * Time.deltaTime);
    }

    /// <summary>
    /// Clears the damage flag after 0.8 s. Nothing else resets it.
    /// </summary>
    IEnumerator PlayDamage()
    {
        yield return new WaitForSeconds(0.8f);
        isDamge = false;
    }

    void createFirePlash()
    {
        Vector3 plashPosition = transform.position;
        // Offsets 0.3 along the player's facing, not the boss's, and sets z to -3.
        if (player.transform.localScale.x < 0)
        {
            plashPosition.x -= 0.3f;
        }
        else
        {
            plashPosition.x += 0.3f;
        }
        plashPosition.z = -3;
        GameObject plashGO = (GameObject)Instantiate(firePlashOb, plashPosition, transform.rotation);
        plashGO.transform.LookAt(plashPosition);

        GetComponent<AudioSource>().PlayOneShot(plashSound);

        // The force depends on world position. At x 2.3 it is (2.3 + 200) * 3.8 ≈ 768.7 rightward
        // when the boss's x scale is negative. At y 0 the vertical force is 0.
        if (transform.localScale.x < 0)
        {
            plashGO.GetComponent<Rigidbody2D>().AddForce(new Vector2((plashPosition.x + 200) * plashSpeed, plashPosition.y * plashSpeed));
        }
        else
        {
            plashGO.GetComponent<Rigidbody2D>().AddForce(new Vector2((-(plashPosition.x + 200)) * plashSpeed, plashPosition.y * plashSpeed));
            // Mirrors the plash so it faces left, matching its leftward push.
            plashGO.transform.localScale = new Vector3(-plashGO.transform.localScale.x, plashGO.transform.localScale.y, plashGO.transform.localScale.z);
        }
    }

    /// <summary>
    /// Eight rocks at random x in [-7, 7], using the prefab's own y and z, so the drop ignores
    /// where the boss stands. Each rock lasts 2 s.
    /// </summary>
    void createIceRock()
    {
        for (int i = 0; i < 8; i++)
        {
            float randomX = UnityEngine.Random.Range(-7f, 7f);
            Vector3 iceRockPosition = new Vector3(randomX, bossIceRockOb.transform.position.y, bossIceRockOb.transform.position.z);
            GameObject iceRockOb = (GameObject)Instantiate(bossIceRockOb, iceRockPosition, bossIceRockOb.transform.rotation);
            Destroy(iceRockOb, 2);
        }

    }

    private void InstanceHitLight1(Transform colTransform, float marginX, float marginY)
    {
        Vector3 position = colTransform.position;
        GameObject lightOB = (GameObject)Instantiate(hitLight1, position, transform.localRotation);
        // Not mirrored when isBack holds, mirrored otherwise. Margins shift x by half of marginX.
        // The only caller passes zeros, so in practice just the mirroring applies.
        if (isBack)
        {
            lightOB.transform.position = new Vector3(lightOB.transform.position.x + (marginX / 2), lightOB.transform.position.y + marginY, lightOB.transform.position.z);
        }
        else
        {
            lightOB.transform.localScale = new Vector3(-lightOB.transform.localScale.x, lightOB.transform.localScale.y, lightOB.transform.localScale.z);
            lightOB.transform.position = new Vector3(lightOB.transform.position.x - (marginX / 2), lightOB.transform.position.y + marginY, lightOB.transform.position.z);
        }
        Destroy(lightOB, 0.5f);
    }
}
