/*
 * Runs a 2D brawler player each frame. Update reads touch buttons, keys and static input flags,
 * picks a move or attack, plays the matching Animator state, and then moves the
 * CharacterController2D with damped horizontal speed and gravity. Trigger callbacks work in both
 * directions: blows the player lands go through InstanceHitCombo, which spawns effects, plays
 * sounds, lowers enemy blood and adds mana; blows the player takes lower CurrenBlood and set
 * isStomach, isHead or isFloor, which Update turns into PlayHit reactions. The CurrenBlood and
 * CurrenManaPower setters slide the HUD bars through coroutines, and full mana unlocks the power,
 * thunder and fire-kick moves. Start must run first, because it caches the bar positions and
 * restores health, gold and weapon energy from PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fetches an Animator, a CharacterController2D, an AudioSource and a SpriteRenderer from its own
/// GameObject with GetComponent. In Start it also finds a scene object named ButtonAction, which
/// supplies gold, kill count, the selected weapon and weapon energy.
/// </summary>
public class PlayerAction : MonoBehaviour {

    [HideInInspector]
    private float normalizedHorizontalSpeed = 0;
    private CharacterController2D _controller;
    private Animator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    /// <summary>
    /// Copied from the controller at the start of Update, changed by the chosen action, gravity and
    /// damping, then passed to move scaled by deltaTime.
    /// </summary>
    private Vector3 _velocity;
    /// <summary>
    /// Must be negative, because jump speeds are computed as Mathf.Sqrt(k * -gravity). With -25 and
    /// k = 1.5 that is sqrt(37.5), about 6.1 units per second upward.
    /// </summary>
    public float gravity = -25f;
    public float runSpeed = 8f;
    public float groundDamping = 20f;
    public float inAirDamping = 5f;
    public float jumpHeight = 3f;
    /// <summary>
    /// Static so other scripts can set them, and Update treats them as held-button state. Update
    /// also sets isLeft and isRight from touches. Update sets isHoldPunch and isHoldKick to true
    /// after each attack and only attacks while they are false; nothing in this class sets them
    /// back to false.
    /// </summary>
    public static bool isLeft = false;
    public static bool isRight = false;
    public static bool isKick = false;
    public static bool isPunch = false;
    public static bool isJumb = false;
    public static bool isHoldPunch = false;
    public static bool isHoldKick = false;
    public static bool isHoldLeft = false;
    public static bool isHoldRight = false;
    /// <summary>
    /// Moved to 2 units left of colliderCamera when the player enters a MinBoundCamera trigger.
    /// </summary>
    public GameObject minBound;
    public GameObject colliderCamera;

    /// <summary>
    /// Current combo step. It selects the animation name ("hit" + hitCount, "kick" + hitCount and
    /// so on). PlayAnimationAsync advances it, and it returns to 1 after 50 Idle or Run frames.
    /// Punches and kicks share this one counter.
    /// </summary>
    private int hitCount = 1;
    public float Damage = 10;
    /// <summary>
    /// Attacks per second. The gap between attacks is 1f / hitRate, so a value of 2 allows one
    /// punch or kick every 0.5 s. It must be positive: at 0 the gap is Infinity and the gate never
    /// opens again.
    /// </summary>
    public float hitRate;
    /// <summary>
    /// Each of these holds the Time.time at which its action is next allowed, and is compared
    /// against Time.time before the action fires.
    /// </summary>
    private float timetoSpawEffect = 0f;
    private float timeToHit = 0f;
    private float timetoSpawEffectKick = 0f;
    private float timeToKick = 0f;
    public float effectSpawRate = 10f;
    public float hitRateLight;
    private float timetoSpawEffectLight = 0f;
    private float timeToHitLight = 0f;
    public float effectSpawRateLight = 10f;
    public float effectSpawRateHit = 10f;
    public GameObject bloodHight;
    public GameObject bloodLow;
    public GameObject bloodDie;
    public GameObject bloodSword;
    public GameObject hitLight1;
    public GameObject hitLight2;
    public GameObject hitLight3;
    public GameObject power;
    public GameObject glow;
    public GameObject fire;
    public GameObject bullet;
    public GameObject bomb;
    /// <summary>
    /// Length of the combo before hitCount wraps. hit and kick set it to 6; sword and hammer set it
    /// to 3.
    /// </summary>
    public int hitTotal = 6;
    [SerializeField]
    public bool isFloor = false;
    [SerializeField]
    public bool isHead = false;
    [SerializeField]
    public bool isStomach = false;
    public int maxHealth = 1000;
    private int currentHealth;
    /// <summary>
    /// Every set moves the HP bar through ShowHPBar. Start sometimes writes currentHealth directly,
    /// which leaves the bar where it was.
    /// </summary>
    public int CurrenBlood
    {
        get
        {
            return currentHealth;
        }
        set
        {
            currentHealth = value;
            ShowHPBar();
        }
    }

    public int maxMana = 100;
    private int currentMana;
    /// <summary>
    /// The setter stores values below 100 as given. 100 or more is clamped to 100 and starts the
    /// flashing once. The cap is the literal 100, not maxMana.
    /// </summary>
    public int CurrenManaPower
    {
        get
        {
            return currentMana;
        }
        set
        {
            if (value < 100)
            {
                currentMana = value;
                // Only a set to exactly 0 after the flashing has started stops the two flash
                // coroutines, restores the white colour and base scale, and slides the bar back.
                // Other values below 100 leave the flashing running.
                if (manaPowerIEnumerator != null && punchPowerIEnumerator != null && value == 0)
                {
                    StopCoroutine(manaPowerIEnumerator);
                    StopCoroutine(punchPowerIEnumerator);
                    manaPower.GetComponent<Image>().color = Color.white;
                    punchPower.GetComponent<Image>().color = Color.white;
                    punchPower.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
                    isShowMaxMana = false;
                    // At mana 0, MapValue returns minXValueMana, so the bar slides back to its
                    // empty position.
                    var mapX = MapValue(currentMana, 0, maxMana, minXValueMana, maxXvalueMana);
                    StartCoroutine(CoolDownShowMana(manaPower.transform.localPosition.x, mapX));
                }
            }
            else
            {
                currentMana = 100;
                // isShowMaxMana keeps repeated sets at 100, such as each hit that adds mana while
                // full, from starting more flash coroutines.
                if (!isShowMaxMana)
                {
                    isShowMaxMana = true;
                    manaPowerIEnumerator =  CoolAction(manaPower);
                    punchPowerIEnumerator = CoolAction(punchPower);
                    StartCoroutine(manaPowerIEnumerator);
                    StartCoroutine(punchPowerIEnumerator);
                }
            } 
            // Runs after every set. CoolShowMana only moves right, so when the new value is lower
            // the loop exits at once and the bar stays where it is.
            ShowManaBar();
        }
    }
    /// <summary>
    /// Cached HUD geometry that Start fills in. Y stays fixed while X slides between a min and a
    /// max.
    /// </summary>
    private float cacheY;
    private float minXValue;
    private float maxXvalue;
    private RectTransform healthTransform;

    private float cacheYMana;
    private float minXValueMana;
    private float maxXvalueMana;
    private RectTransform manaTransform;
    public GameObject hpBlood;
    public GameObject manaPower;
    public GameObject punchPower;
    public GameObject dustLeft;
    public GameObject dustRight;

    /// <summary>
    /// Static and true during the middle of the power animation; Update sets it and clears it.
    /// </summary>
    public static bool showLine = false;
    public static bool isPower = false;
    public static bool isThunder = false;
    public static bool isFireKick = false;
    public GameObject thunderGreen;
    public GameObject thunderRed;
    public GameObject thunderYellow;
    public SpriteRenderer bg1;
    public SpriteRenderer bg2;
    public SpriteRenderer bg3;
    public int damageHead = 5;
    public int damageStomach = 3;
    public int damageFinish = 35;
    public int damageSword1 = 30;
    public int damageHeadPlayer = 25;
    public int damageStomachPlayer = 35;

    private bool isShowMaxMana = false;
    public Text goldCount;
    public Text energyPercent;
    private IEnumerator manaPowerIEnumerator;
    private IEnumerator punchPowerIEnumerator;

    public AudioClip hit1, hit2, hit3, hit4, hit5, hit6, hitFinish, kick1, playerDie, plash;
    public AudioClip swordHeart, hammerSound, powerSound, thunderSound1, thunderSound2;
    /// <summary>
    /// Whatever is assigned in the Inspector is replaced in Start by the object found by name.
    /// </summary>
    public ButtonAction ButtonAction;

    private bool isBossFire = false;
    public Transform colBackCamera;
    public Transform colFrontCamera;
    public GameObject boss;
    public static bool isBoss = false;
    public static bool isCallBoss = true;
    public static bool isIgnore = false;
    /// <summary>
    /// Counts explosion stay-frames so that a bullet explosion costs at most 30 HP (3 × 10). It
    /// resets to 0 only when Idle is replayed from no input on the ground.
    /// </summary>
    private int countBomb = 0;
    /// <summary>
    /// Counts Idle or Run frames, and at 50 resets the combo.
    /// </summary>
    private int timeCombo = 0;

    [SerializeField]
    public bool isBack = false;
    /// <summary>
    /// Unity calls this for each GUI event. It refreshes the gold label and the energy label for
    /// the selected weapon. Weapon index 0 means bare hands and shows no text. Weapon types below
    /// 7, or equal to 13, show a percent sign; others show the raw count.
    /// </summary>
    private void OnGUI()
    {
        if(isDestroy)
        {
            return;
        }
        goldCount.text = ButtonAction.goldTotal + " $";
        if(ButtonAction.weaponIndex != 0)
        {
            if (ButtonAction.listWeapon[ButtonAction.weaponIndex] < 7 || ButtonAction.listWeapon[ButtonAction.weaponIndex] == 13)
            {
                energyPercent.text = ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] + " %";
            }
            else
            {
                energyPercent.text = ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] + "";
            }
        }else
        {
            energyPercent.text = string.Empty;
        }
       
    }

    // Use this for initialization
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install, as at level 0,
        // every saved pref is deleted before anything else is read.
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            Debug.Log("Delete ALL Pref!!");
            PlayerPrefs.DeleteAll();
        }
        ButtonAction = GameObject.Find("ButtonAction").GetComponent<ButtonAction>();
        _animator = GetComponent<Animator>();
        // listen to some events for illustration purposes
        _controller = GetComponent<CharacterController2D>();
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;
        // The HP bar starts full: its current x is the maximum, and the empty position lies one
        // rect width to the left.
        healthTransform = hpBlood.GetComponent<RectTransform>();
        cacheY = healthTransform.localPosition.y;
        maxXvalue = healthTransform.localPosition.x;
        minXValue = healthTransform.localPosition.x - healthTransform.rect.width;
        currentMana = 0;
        // The mana bar is mapped the other way round: its current x is empty and full is one width
        // to the right. Mana is set to 0 first so that this matches.
        manaTransform = manaPower.GetComponent<RectTransform>();
        cacheYMana = manaTransform.localPosition.y;
        minXValueMana = manaTransform.localPosition.x;
        maxXvalueMana = manaTransform.localPosition.x + manaTransform.rect.width;
        energyPercent.text = string.Empty;
        // Goes through the setter, which clamps, starts the flashing and slides the bar right.
        // Each scene therefore begins with full mana.
        CurrenManaPower = 100;
        // Static fields keep their values across scene loads, so the boss flags are reset here.
        isBoss = false;
        isCallBoss = true;
        isIgnore = false;
        // Saved state is restored only in scene index 0.
        if(Application.loadedLevel == 0)
        {
            Debug.Log("Get Reward : " + PlayerPrefs.GetInt("GetReward") + " " + PlayerPrefs.GetInt("PlayerHP") + " " + PlayerPrefs.GetInt("PlayerMoney"));
            // A nonzero PlayerHP marks a saved run. It is zeroed below, so the restore happens
            // once.
            if (PlayerPrefs.GetInt("PlayerHP") != 0)
            {
                ButtonAction.goldTotal = PlayerPrefs.GetInt("PlayerMoney");
                ButtonAction.enemyTotal = PlayerPrefs.GetInt("PlayerScore");
                if (PlayerPrefs.GetInt("GetReward") == 1)
                {
                    Debug.Log("Blood Reward : " + PlayerPrefs.GetInt("PlayerHP"));
                    // Reward mode 1 adds 60 HP, capped at maxHealth. A save of 300 gives 360 and
                    // goes through the setter; a save of 950 would give 1010 > 1000, so health
                    // becomes 1000 and is written directly.
                    if (PlayerPrefs.GetInt("PlayerHP") + 60 <= maxHealth)
                    {
                        currentHealth = PlayerPrefs.GetInt("PlayerHP") + 60;
                        CurrenBlood = currentHealth;
                    }
                    else
                    {
                        currentHealth = maxHealth;
                    }
                    // Reward mode 1 also restores per-weapon energy from the saved array.
                    ButtonAction.listWeaponEnergy = PlayerPrefsX.GetIntArray("PlayerMP");
                }
                else if(PlayerPrefs.GetInt("GetReward") == 2)
                {
                    // Reward mode 2 refills each weapon slot to a fixed energy amount and keeps
                    // the saved health.
                    ButtonAction.listWeaponEnergy[0] = 0;
                    ButtonAction.listWeaponEnergy[1] = 25;
                    ButtonAction.listWeaponEnergy[2] = 25;
                    ButtonAction.listWeaponEnergy[3] = 25;
                    ButtonAction.listWeaponEnergy[4] = 25;
                    ButtonAction.listWeaponEnergy[5] = 25;
                    ButtonAction.listWeaponEnergy[6] = 25;
                    ButtonAction.listWeaponEnergy[7] = 5;
                    ButtonAction.listWeaponEnergy[8] = 4;
                    ButtonAction.listWeaponEnergy[9] = 3;
                    ButtonAction.listWeaponEnergy[10] = 2;
                    ButtonAction.listWeaponEnergy[11] = 1;
                    ButtonAction.listWeaponEnergy[12] = 1;
                    ButtonAction.listWeaponEnergy[13] = 10;
                    ButtonAction.listWeaponEnergy[14] = 2;
                    currentHealth = PlayerPrefs.GetInt("PlayerHP");
                    CurrenBlood = currentHealth;
                }
                else
                {
                    currentHealth = maxHealth;
                }
                // Clears the save so a later Start in this scene starts fresh. The weapon-energy
                // array is cleared to 15 zeros.
                PlayerPrefs.SetInt("PlayerHP", 0);
                PlayerPrefsX.SetIntArray("PlayerMP", new int[15]);
            }
            else
            {
                currentHealth = maxHealth;
            }
            
        }else
        {
            currentHealth = maxHealth;
        }
    }
    /// <summary>
    /// Collider names are matched by substring, so any name containing the key text counts.
    /// </summary>
    private void onTriggerEnterEvent(Collider2D col)
    {
        if (col.name.IndexOf("MinBoundCamera") >= 0)
        {
            SmoothFollow.isBounded = true;
            // Puts minBound 2 units left of colliderCamera, at the same y and z.
            minBound.transform.position = new Vector3(colliderCamera.transform.position.x - 2, colliderCamera.transform.position.y, colliderCamera.transform.position.z);
        }else if(col.name.IndexOf("BossFire") >= 0 || col.name.IndexOf("IceRockBoss") >= 0)
        {
            var stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            // Boss fire and ice rock do no damage while the player is already reacting, down,
            // dead, getting up, or in the thunder or power moves.
            if(!stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("Floor") && !stateInfo.IsName("PlayerDie") && !stateInfo.IsName("GetUp")
                && !stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("thunder") && !stateInfo.IsName("power")
                )
            {
                // Boss fire costs 30 HP; ice rock costs 15.
                if(col.name.IndexOf("BossFire") >= 0)
                {
                    CurrenBlood -= 30;
                }else
                {
                    CurrenBlood -= 15;
                }
               
                // Stops movement and resets the sprite tint, which CoolPowerAction may have left
                // coloured, then plays the longer kind-4 reaction.
                normalizedHorizontalSpeed = 0;
                GetComponent<SpriteRenderer>().color = Color.white;
                StartCoroutine(PlayHit("FireKickHeart", 4));
            }
        }
    }
    /// <summary>
    /// Chooses the hit effect from the player's current attack state. Nothing happens when the
    /// target is down or dead, or when the player is hurt, down or getting up. A target named
    /// "Boss" gets the effects, sounds and mana gain but no EnemyControl damage here;
    /// OnTriggerStay2D applies boss damage itself.
    /// </summary>
    void InstanceHitCombo(AnimatorStateInfo stateInfo, GameObject col)
    {
        var animator = col.GetComponent<Animator>();
        AnimatorStateInfo stateInfoEnemy = animator.GetCurrentAnimatorStateInfo(0);
        if (!stateInfoEnemy.IsName("PlayerDie") && !stateInfoEnemy.IsName("Floor") 
            && !stateInfo.IsName("Head")  && !stateInfo.IsName("Stomach") && !stateInfo.IsName("Floor") && !stateInfo.IsName("PlayerDie") 
            &&  !stateInfo.IsName("GetUp")
            )
        {
            // First group: low hits. hit6 and kick6 are finishers that knock the enemy down for
            // damageFinish; the others cause a stomach reaction for damageStomach. Each gives 1
            // mana.
            if (stateInfo.IsName("hit1") || stateInfo.IsName("hit6") || stateInfo.IsName("kick2") || stateInfo.IsName("kick5") || stateInfo.IsName("kick6"))
            {
                
                if (stateInfo.IsName("hit6") || stateInfo.IsName("kick6"))
                {
                    InstanceHitLight3(col.transform, 1.0f, 0.3f);
                    // Finishers also spray five larger blood splats around the target.
                    InstanceBloody(col.transform.position);
                    if(col.name != "Boss")
                    {
                        col.gameObject.GetComponentInChildren<EnemyControl>().isFloor = true;
                        col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageFinish;
                    }
                    
                    CurrenManaPower += 1;
                }
                else
                {
                    InstanceHitLight1(col.transform, 0, 0f);
                    if (col.name != "Boss")
                    {
                        col.gameObject.GetComponentInChildren<EnemyControl>().isStomach = true;
                        col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageStomach;
                    }
                    
                    CurrenManaPower += 1;
                }
                InstanceBloodLow(col.transform, 1.0f, 0.3f);
                if (stateInfo.IsName("hit6") || stateInfo.IsName("kick6"))
                {
                    // Finishers play two clips together.
                    GetComponent<AudioSource>().PlayOneShot(hitFinish);
                    GetComponent<AudioSource>().PlayOneShot(hit6);
                }
                if (stateInfo.IsName("hit1"))
                {
                    GetComponent<AudioSource>().PlayOneShot(hit1);
                }
                if (stateInfo.IsName("kick2"))
                {
                    GetComponent<AudioSource>().PlayOneShot(hit2);
                }
                if (stateInfo.IsName("kick5"))
                {
                    GetComponent<AudioSource>().PlayOneShot(hit3);
                }
                if (stateInfo.IsName("kick6"))
                {
                    GetComponent<AudioSource>().PlayOneShot(hit4);
                }
            }
            else if (stateInfo.IsName("kick1") || stateInfo.IsName("kick3") || stateInfo.IsName("kick4") || stateInfo.IsName("rolekick") || stateInfo.IsName("kickfly") 
                || stateInfo.IsName("hitfly")
                )
            {
                InstanceHitLight2(col.transform, 0f, 0.8f);
                InstanceBloodHight(col.transform, 1.0f, 0.8f);
                if (stateInfo.IsName("rolekick") || stateInfo.IsName("kickfly") || stateInfo.IsName("hitfly"))
                {
                    if (col.name != "Boss")
                    {
                        col.gameObject.GetComponentInChildren<EnemyControl>().isFloor = true;
                    }
                    GetComponent<AudioSource>().PlayOneShot(hit6);
                    GetComponent<AudioSource>().PlayOneShot(hitFinish);
                }
                else
                {
                    if (col.name != "Boss")
                    {
                        col.gameObject.GetComponentInChildren<EnemyControl>().isHead = true;
                    }
                }

                if (col.name != "Boss")
                {
                    col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageHead;
                }
                CurrenManaPower += 2;
                if (stateInfo.IsName("kick1"))
                {
                    GetComponent<AudioSource>().PlayOneShot(hit1);
                }
                if (stateInfo.IsName("kick3"))
                {
                    GetComponent<AudioSource>().PlayOneShot(kick1);
                }
                if (stateInfo.IsName("kick4"))
                {
                    GetComponent<AudioSource>().PlayOneShot(kick1);
                }
                
            }
            else
            {
                // Everything else, such as hit2 to hit5, sword, hammer and gun states.
                // Bare-handed, it deals damageHead with a head reaction and gives 2 mana. With a
                // weapon it only spawns effects and gives 5 mana.
                if (ButtonAction.weaponIndex == 0)
                {
                    if (stateInfo.IsName("hit2"))
                    {
                        GetComponent<AudioSource>().PlayOneShot(hit2);
                    }
                    else if (stateInfo.IsName("hit3"))
                    {
                        GetComponent<AudioSource>().PlayOneShot(hit3);
                    }
                    else if (stateInfo.IsName("hit4"))
                    {
                        GetComponent<AudioSource>().PlayOneShot(hit4);
                    }
                    else if (stateInfo.IsName("hit5"))
                    {
                        GetComponent<AudioSource>().PlayOneShot(hit5);
                    }
                    if (col.name != "Boss")
                    {
                        col.gameObject.GetComponentInChildren<EnemyControl>().isHead = true;
                    }
                   
                    InstanceHitLight2(col.transform, 0f, 0.8f);
                    InstanceBloodHight(col.transform, 1.0f, 0.8f);
                    if (col.name != "Boss")
                    {
                        col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageHead;
                    }
                  
                    CurrenManaPower += 2;
                }else
                {
                    InstanceHitLight2(col.transform, 0f, 0.8f);
                    InstanceBloodHight(col.transform, 1.0f, 0.8f);
                    CurrenManaPower += 5;
                }
                
            }
            // Every landed hit on a non-boss clears the enemy's isBack flag.
            if (col.name != "Boss")
            {
                col.gameObject.GetComponentInChildren<EnemyControl>().isBack = false;
            }
           
        }

    }
    /// <summary>
    /// Loops until the mana setter stops it. Every 0.1 s it alternates: even steps are orange; odd
    /// steps are green when divisible by 3 (3, 9, 15) and white otherwise. The 20-step pattern
    /// repeats every 2 s. On punchPower it also pulses the scale between 0.8 and 0.9.
    /// </summary>
    IEnumerator CoolAction(GameObject obj)
    {
        while (true)
        {
            for (int i = 0; i < 20; i++)
            {
                if (i % 2 == 0)
                {
                    obj.GetComponent<Image>().color = new Color32(253, 167, 2, 255);
                    if(obj == punchPower)
                    {
                        punchPower.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
                    }
                }
                else
                {
                    if (obj == punchPower)
                    {
                        punchPower.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
                    }
                    if (i % 3 == 0)
                    {
                        obj.GetComponent<Image>().color = Color.green;
                    }
                    else
                    {
                        obj.GetComponent<Image>().color = Color.white;
                    }
                }
                    
                yield return new WaitForSeconds(0.1f);
            }
        }

    }
    /// <summary>
    /// Flashes the player sprite for 20 steps of 0.1 s, about 2 s. It uses green for thunder and
    /// orange otherwise. It ends on step 19, which is odd, so the sprite is left white.
    /// </summary>
    IEnumerator CoolPowerAction(bool isThunder)
    {
        for(int i = 0; i < 20 ; i ++)
        {
            if(i %2 == 0)
            {
                if(isThunder)
                {
                    GetComponent<SpriteRenderer>().color = Color.green;
                    
                }
                else
                {
                    GetComponent<SpriteRenderer>().color = new Color32(253, 167, 2, 255);
                }
            }else
            {
                GetComponent<SpriteRenderer>().color = Color.white;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Spawns five blood splats at random x from 0.8 left to 2.8 right of the target, just above
    /// it. Each one is scaled in x and y by a random factor from 0.1 to 1.2 and destroyed after 3
    /// s.
    /// </summary>
    void InstanceBloody(Vector3 pos)
    {
        for (int i = 0; i < 5; i++)
        {
            var x = Random.Range(pos.x - 0.8f, pos.x + 2.8f);
            var y = Random.Range(pos.y + 0.5f, pos.y + 0.2f);
            var z = Random.Range(0.1f, 1.2f);
            var clone = (GameObject)Instantiate(bloodDie, new Vector3(x, y, pos.z), transform.localRotation);
            clone.transform.localScale = new Vector3(clone.transform.localScale.x * z, clone.transform.localScale.y * z, clone.transform.localScale.z);
            Destroy(clone, 3.0f);
        }
    }

    /// <summary>
    /// Leaving the MinBoundCamera trigger lets the camera follow freely again.
    /// </summary>
    private void onTriggerExitEvent(Collider2D col)
    {
        if (col.name.IndexOf("MinBoundCamera") >= 0)
        {
            SmoothFollow.isBounded = false;
        }
    }
    /// <summary>
    /// Unity calls this every physics step while colliders overlap, so every damage path here needs
    /// its own gate or a state check.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.name.IndexOf("Enemy") >= 0)
        {
            var animator = col.gameObject.GetComponent<Animator>();
            AnimatorStateInfo stateInfoEnemy = animator.GetCurrentAnimatorStateInfo(0);
            // An enemy is hit only while it stands, runs, reacts or gets up, and only while the
            // player is in an attack state rather than idle, running, down or getting up.
            if (stateInfoEnemy.IsName("Idle") || stateInfoEnemy.IsName("Run") || stateInfoEnemy.IsName("Stomach") || stateInfoEnemy.IsName("Head") || stateInfoEnemy.IsName("GetUp"))
            {
                AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
                if (!stateInfo.IsName("Idle") && !stateInfo.IsName("Run") && !stateInfo.IsName("Floor") && !stateInfo.IsName("PlayerDie") && !stateInfo.IsName("GetUp")
                    )
                {
                    // Two Time.time gates. With hitRateLight 4, hits land at most every 0.25 s.
                    // The inner gate limits further only when effectSpawRateLight is the slower
                    // rate.
                    if (Time.time >= timeToHitLight)
                    {
                        timeToHitLight = Time.time + 1f / hitRateLight;
                        if (Time.time >= timetoSpawEffectLight)
                        {
                            timetoSpawEffectLight = Time.time + 1f / effectSpawRateLight;
                            InstanceHitCombo(stateInfo, col.gameObject);
                        }
                    }
                }
            }
        }
        else if (col.name.IndexOf("Bullet") >= 0 && ButtonAction.weaponIndex != 13 && ButtonAction.weaponIndex != 14)
        {
            var bulletAnimator = col.gameObject.GetComponent<Animator>();
            AnimatorStateInfo bulletStateInfo = bulletAnimator.GetCurrentAnimatorStateInfo(0);
            if (bulletStateInfo.IsName("explore"))
            {
                isFloor = true;
                countBomb++;
                // Only the first three explosion stay-frames cost HP, at 10 each, until countBomb
                // resets.
                if (countBomb <= 3)
                {
                    CurrenBlood -= 10;
                }
            }
        }
        else if(col.name.IndexOf("FirePlash") >= 0)
        {
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if(!stateInfo.IsName("Floor") && !stateInfo.IsName("PlayerDie") && !stateInfo.IsName("GetUp") 
                && !stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("thunder") && !stateInfo.IsName("power")
                )
            {
                isFloor = true;
                CurrenBlood -= 10;
                InstanceBloodHight(col.transform, 0, 0);
            }
            
           
        }
        else if (col.name == "Boss")
        {
            
            // The boss uses the same state checks and timers as enemies, and also excludes the
            // power moves. Each accepted hit marks the boss as damaged, costs it 2 blood, then
            // runs the usual hit effects.
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (!stateInfo.IsName("Idle") && !stateInfo.IsName("Run") && !stateInfo.IsName("Floor") && !stateInfo.IsName("PlayerDie") 
                && !stateInfo.IsName("GetUp")
                 && !stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("thunder") && !stateInfo.IsName("power")
                )
            {
                if (Time.time >= timeToHitLight)
                {
                    timeToHitLight = Time.time + 1f / hitRateLight;
                    if (Time.time >= timetoSpawEffectLight)
                    {
                        timetoSpawEffectLight = Time.time + 1f / effectSpawRateLight;
                        col.gameObject.GetComponent<BossScript>().isDamge = true;
                        col.gameObject.GetComponent<BossScript>().CurrentBossBlood -= 2;
                        InstanceHitCombo(stateInfo, col.gameObject);
                    }
                }
            }
        }
    }


    void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting
        if (hit.normal.y == 1f)
        {
            return;
        }
    }

    /// <summary>
    /// Static. PlayerDie sets it, and from then on Update and OnGUI do nothing.
    /// </summary>
    public static bool isDestroy = false;
    /// <summary>
    /// Counter for the current power, thunder or fire-kick use, so each use fires its effect once
    /// or on a fixed cadence. It resets while Idle or Run.
    /// </summary>
    private int countPower = 0;
    /// <summary>
    /// Counts frames in which finger 0 is over UI. A second-finger action needs at least 40 of
    /// them.
    /// </summary>
    private int countId = 0;
    /// <summary>
    /// Set to false when a punch or kick starts and to true by moving. Idle is replayed only when
    /// both are true.
    /// </summary>
    private bool isHitEnd = false;
    private bool isKickEnd = false;
    /// <summary>
    /// True when a combo wraps, so that the next kick becomes a leaping kick.
    /// </summary>
    private bool isJumbKick = false;
    void Update()
    {
        // Once the player is dead or the boss has been called, this script stops moving the player
        // entirely.
        if(isDestroy || isBoss)
        {
            return;
        }
        var stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
         // Handles the boss challenge when no reward mode is set. It logs every frame.
         if(PlayerPrefs.GetInt("GetReward") == 0)
        {
            Debug.Log("ChallengeCount : " + PlayerPrefs.GetInt("ChallengeCount"));
            if (Application.loadedLevel == 0 && PlayerPrefs.GetInt("ChallengeCount") < 2)
            {
                // 50 kills allow the boss to be called again, when isCallBoss permits it.
                if(ButtonAction.enemyTotal >= 50)
                {
                    if(isCallBoss)
                    {
                        isIgnore = false;
                    }
                    ButtonAction.isIgnor = false;
                }
                // At 20 kills, if not ignored, the boss spawns once the player stands or runs on
                // the ground. The boss is placed 2 units left of the front camera collider, the
                // player moves to the back collider's x, and every object tagged Enemy is
                // destroyed.
                if (ButtonAction.enemyTotal >= 20 && !isBoss && !isIgnore)
                {
                    if (stateInfo.IsName("Idle") || stateInfo.IsName("Run"))
                    {
                        if (_controller.isGrounded)
                        {
                            var position = new Vector3(colFrontCamera.position.x - 2, colFrontCamera.position.y, 0);
                            Instantiate(boss, position, boss.transform.rotation);
                            transform.position = new Vector3(colBackCamera.position.x, transform.position.y, transform.position.z);

                            // isBoss makes later Updates return at once, and isIgnore stops a
                            // second spawn.
                            isBoss = true;
                            isIgnore = true;
                            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
                            for (int i = 0; i < enemys.Length; i++)
                            {
                                Destroy(enemys[i]);
                            }
                            _animator.Play(Animator.StringToHash("Idle"));
                            ButtonAction.isShowChallenge = true;
                        }
                    }
                }
            }
        }else
        {
            Debug.Log("ChallengeCount 1 : " + PlayerPrefs.GetInt("ChallengeCount"));
            // In a reward mode, reaching 50 kills outside level 0 with fewer than 2 challenges
            // clears the reward mode.
            if(PlayerPrefs.GetInt("CurrentLevel") != 0 && ButtonAction.enemyTotal >= 50 && PlayerPrefs.GetInt("ChallengeCount") < 2)
            {
                PlayerPrefs.SetInt("GetReward", 0);
            }
        }

        // grab our current _velocity to use as a base for all calculations
        _velocity = _controller.velocity;

        // Touch input is ignored while the player reacts, is down or gets up.
        if (!stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("Floor") && !stateInfo.IsName("GetUp"))
        {
            foreach(var touch in Input.touches)
            {
                var fingerId = touch.fingerId;
                // Only touches over UI count. Finger 0 adds to countId. Finger 1, once finger 0
                // has held for 40 counts, acts on the selected UI object's name: Kick starts a
                // flying kick, Punch starts a flying punch when bare-handed, and Right or Left
                // sets the direction.
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerId))
                {
                    if(fingerId == 1)
                    {
                        // A pointer over UI that is not selected leaves currentSelectedGameObject
                        // null and does nothing.
                        if(countId >= 40 && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
                        {
                            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Kick")
                            {
                                isFlyKick = true;
                            }
                            else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Punch")
                            {
                                if (ButtonAction.weaponIndex == 0)
                                {
                                    isFlyHit = true;
                                }

                            }
                            else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Right")
                            {
                                isRight = true;
                                isLeft = false;

                            }
                            else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Left")
                            {
                                isRight = false;
                                isLeft = true;
                            }
                            countId = 0;
                        }
                       
                    }
                    else if(fingerId == 0)
                    {
                        countId++;
                    }
                   
                }
                // A moving touch with Right or Left selected switches direction, so sliding a
                // finger across the arrows turns the player.
                if (touch.phase == TouchPhase.Moved && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
                {
                    if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Right")
                    {
                        isRight = true;
                        isLeft = false;

                    }
                    else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Left")
                    {
                        isRight = false;
                        isLeft = true;
                    }
                }
                // A finished touch ends the whole Update for that frame, so no velocity is applied
                // and no move is made.
                if (touch.phase == TouchPhase.Ended)
                {
                    return;
                }
            }
        }

        // Actions are chosen only outside the power moves and reactions. In those states the else
        // branch below zeroes the horizontal speed.
        if (!stateInfo.IsName("power") && !stateInfo.IsName("thunder") && !stateInfo.IsName("FireKick") 
           && !stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("Floor") && !stateInfo.IsName("GetUp"))
        {
            // Restores the white background after a power move tints it. Only bg1 is checked, so
            // bg2 and bg3 must be assigned with it.
            if(bg1 != null)
            {
                bg1.color = Color.white;
                bg2.color = Color.white;
                bg3.color = Color.white;
            }
           
            // Priority: stomach, head, floor, right, left, then attacks. A reaction pushes the
            // player opposite to the way it faces: facing right with 0.2 gives a target of -1.6
            // units per second.
            if (isStomach)
            {
                if(!isBack)
                {
                    normalizedHorizontalSpeed = -0.2f;
                }else
                {
                    normalizedHorizontalSpeed = 0.2f;
                }
                
                StartCoroutine(PlayHit("Stomach",1));
            }
            else if (isHead)
            {
                if (!isBack)
                {
                    normalizedHorizontalSpeed = -0.2f;
                }
                else
                {
                    normalizedHorizontalSpeed = 0.2f;
                }
                StartCoroutine(PlayHit("Head",2));
            }
            else if (isFloor)
            {
                if (!isBack)
                {
                    normalizedHorizontalSpeed = -0.5f;
                }
                else
                {
                    normalizedHorizontalSpeed = 0.5f;
                }
                // A knockdown also adds a small hop: sqrt(0.1 × 25) ≈ 1.58 upward.
                _velocity.y = Mathf.Sqrt(0.1f * -gravity);
                StartCoroutine(PlayHit("Floor",3));
            }
            else if (isRight || Input.GetKey(KeyCode.D))
            {
                normalizedHorizontalSpeed = 1;
                isBack = false;
                if (transform.localScale.x < 0f)
                {
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    LineScript.distance = 15f;
                }
                if (_controller.isGrounded)
                {
                    _animator.Play(Animator.StringToHash("Run"));
                }
                isHitEnd = true;
                isKickEnd = true;
                isRollKick = true;

            }
            else if (isLeft || Input.GetKey(KeyCode.A))
            {
                normalizedHorizontalSpeed = -1;
                isBack = true;
                if (transform.localScale.x > 0f)
                {
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    LineScript.distance = -15f;
                }
                if (_controller.isGrounded)
                {
                    _animator.Play(Animator.StringToHash("Run"));
                }
                isHitEnd = true;
                isKickEnd = true;
                isRollKick = true;

            }
            else
            {
                // Punch. The timeToHit gate advances even when the effect gate then blocks the
                // attack.
                if ((isPunch ||  Input.GetKey(KeyCode.J)) && Time.time >= timeToHit && !isHoldPunch)
                {
                    timeToHit = Time.time + 1f / hitRate;
                    if (Time.time >= timetoSpawEffect)
                    {
                        if (ButtonAction.weaponIndex == 0)
                        {
                            // hit() starts PlayAnimationAsync, which runs up to its first yield
                            // immediately and so increments hitCount already. Pressing with
                            // hitCount 2 plays hit2, hitCount becomes 3, and the hop below fires
                            // with hit2.
                            hit();
                            timetoSpawEffect = Time.time + 1f / effectSpawRate;
                            isHoldPunch = true;

                            if (transform.localScale.x > 0f)
                            {
                                normalizedHorizontalSpeed = 1f;
                            }
                            else
                            {
                                normalizedHorizontalSpeed = -1f;
                            }
                            if (hitCount == 3)
                            {
                                _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                            }
                        }
                        else if(ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] > 0)
                        {
                            int weaponType = ButtonAction.listWeapon[ButtonAction.weaponIndex];
                            if (weaponType < 5)
                            {
                                sword();
                                GetComponent<AudioSource>().PlayOneShot(plash);
                                GetComponent<AudioSource>().PlayOneShot(swordHeart);
                                // Weapon effect gap is (1 / effectSpawRate) × 1.5, so the default
                                // 10 gives 0.15 s.
                                timetoSpawEffect = Time.time + 1f / effectSpawRate * 1.5f;
                                isHoldPunch = true;

                                if (transform.localScale.x > 0f)
                                {
                                    normalizedHorizontalSpeed = 1f;
                                }
                                else
                                {
                                    normalizedHorizontalSpeed = -1f;
                                }
                                // hitCount has already advanced and wraps at 3. 3 gives a small
                                // hop. 1, right after a third swing, gives a leap of sqrt(62.5) ≈
                                // 7.9 up and a speed of 5. 2 keeps a plain lunge.
                                if (hitCount == 3)
                                {
                                    _velocity.y = Mathf.Sqrt(1.5f * -gravity);

                                }
                                else if (hitCount != 2)
                                {
                                    _velocity.y = Mathf.Sqrt(2.5f * -gravity);
                                    if (transform.localScale.x > 0f)
                                    {
                                        normalizedHorizontalSpeed = 5.0f;
                                    }
                                    else
                                    {
                                        normalizedHorizontalSpeed = -5.0f;
                                    }
                                }
                            }
                            else if (weaponType < 7)
                            {
                                hammer();
                                GetComponent<AudioSource>().PlayOneShot(hammerSound);
                                timetoSpawEffect = Time.time + 1f / effectSpawRate * 1.5f;
                                isHoldPunch = true;

                                if (transform.localScale.x > 0f)
                                {
                                    normalizedHorizontalSpeed = 1f;
                                }
                                else
                                {
                                    normalizedHorizontalSpeed = -1f;
                                }
                                if (hitCount == 3)
                                {
                                    _velocity.y = Mathf.Sqrt(1.5f * -gravity);

                                }
                                else if (hitCount != 2)
                                {
                                    _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                                    if (transform.localScale.x > 0f)
                                    {
                                        normalizedHorizontalSpeed = 5.0f;
                                    }
                                    else
                                    {
                                        normalizedHorizontalSpeed = -5.0f;
                                    }
                                }
                            }
                            else if (ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] > 0)
                            {
                                // Type 12 lobs a bomb in an arc (5 across, 4 up). Other ranged
                                // types fire a bullet at 15, and type 13 also recoils the player
                                // backward at 0.3. Each shot costs one energy; swords and hammers
                                // spend none here.
                                if (weaponType != 12)
                                {
                                    if (weaponType == 13)
                                    {
                                        if (transform.localScale.x > 0f)
                                        {
                                            normalizedHorizontalSpeed = -0.3f;
                                        }
                                        else
                                        {
                                            normalizedHorizontalSpeed = 0.3f;
                                        }
                                    }
                                    StartCoroutine(PlayAnimationAsync("smallgun"));
                                    InstanceShot(bullet, 15f, 0f);
                                }
                                else
                                {
                                    StartCoroutine(PlayAnimationAsync("bomb"));
                                    InstanceShot(bomb, 5f, 4f);
                                }
                                ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] -= 1;

                            }
                           
                        }
                    }

                }
                else if ((isKick || Input.GetKey(KeyCode.K)) && Time.time >= timeToKick && !isHoldKick)
                {
                    // Kicks share hitRate and effectSpawRate with punches but have their own
                    // timers.
                    timeToKick = Time.time + 1f / hitRate;
                    if (Time.time >= timetoSpawEffectKick)
                    {
                        kick();
                        timetoSpawEffectKick = Time.time + 1f / effectSpawRate;
                        isHoldKick = true;

                        // After a wrapped combo the kick leaps forward at 5 with about 6.1 upward,
                        // and the flag is used up.
                        if(isJumbKick)
                        {
                            if (transform.localScale.x > 0f)
                            {
                                normalizedHorizontalSpeed = 5.0f;
                            }
                            else
                            {
                                normalizedHorizontalSpeed = -5.0f;
                            }
                            _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                            isJumbKick = false;
                        }else
                        {
                            if (transform.localScale.x > 0f)
                            {
                                normalizedHorizontalSpeed = 1f;
                            }
                            else
                            {
                                normalizedHorizontalSpeed = -1f;
                            }
                        }
                        
                    }

                }
                else if (isJumb)
                {
                    // Jump does something only as a roll kick, which needs isRollKick (re-armed by
                    // moving) or the L key. It flies backward at 2 with sqrt(97.5) ≈ 9.9 upward.
                    if (isRollKick || Input.GetKey(KeyCode.L))
                    {
                        rollKick();
                        if (transform.localScale.x > 0f)
                        {
                            normalizedHorizontalSpeed = -2f;
                        }
                        else
                        {
                            normalizedHorizontalSpeed = 2f;
                        }
                        _velocity.y = Mathf.Sqrt(3.9f * -gravity);
                    }
                }
                else if (isPower || Input.GetKey(KeyCode.I))
                {
                    // Each special needs a full bar (the setter caps it at 100), tints the
                    // background, and spends all mana. Setting it to 0 also stops the HUD
                    // flashing.
                    if(CurrenManaPower == 100)
                    {
                        if(bg1 != null)
                        {
                            bg1.color = Color.red;
                            bg2.color = Color.red;
                            bg3.color = Color.red;
                        }
                        
                        _animator.Play(Animator.StringToHash("power"));
                        StartCoroutine(CoolPowerAction(false));
                        CurrenManaPower = 0;
                    }
                }else if (isThunder || Input.GetKey(KeyCode.U))
                {
                    if (CurrenManaPower == 100)
                    {
                        if (bg1 != null)
                        {
                            bg1.color = Color.black;
                            bg2.color = Color.black;
                            bg3.color = Color.black;
                        }
                        _animator.Play(Animator.StringToHash("thunder"));
                        StartCoroutine(CoolPowerAction(true));
                        CurrenManaPower = 0;
                    }
                }else if (isFireKick || Input.GetKey(KeyCode.F))
                {
                    if (CurrenManaPower == 100)
                    {
                        if (bg1 != null)
                        {
                            bg1.color = Color.yellow;
                            bg2.color = Color.yellow;
                            bg3.color = Color.yellow;
                        }
                        if (transform.localScale.x > 0f)
                        {
                            normalizedHorizontalSpeed = 1.2f;
                        }
                        else
                        {
                            normalizedHorizontalSpeed = -1.2f;
                        }
                        _animator.Play(Animator.StringToHash("FireKick"));
                        StartCoroutine(CoolPowerAction(false));
                        CurrenManaPower = 0;
                    }
                }else
                {
                    // With no input the player stops. Idle is replayed only on the ground, with no
                    // attack or flying move pending, and this also resets the explosion counter.
                    normalizedHorizontalSpeed = 0;
                    if(isHitEnd && isKickEnd && isRollKick && !isFlyKick && !isFlyHit)
                    {
                        if (_controller.isGrounded)
                        {
                            _animator.Play(Animator.StringToHash("Idle"));
                            countBomb = 0;
                        }
                    }
                    
                }
            }
            // Flying moves start only from Run. Flying kick: speed 5 and sqrt(45) ≈ 6.7 up. Flying
            // punch: speed 5 and sqrt(30) ≈ 5.5 up.
            if (stateInfo.IsName("Run"))
            {
                if(isFlyKick)
                {
                    if (transform.localScale.x > 0f)
                    {
                        normalizedHorizontalSpeed = 5f;
                    }
                    else
                    {
                        normalizedHorizontalSpeed = -5f;
                    }
                    _velocity.y = Mathf.Sqrt(1.8f * -gravity);
                    flyKick();
                }
                else if(isFlyHit)
                {
                    if (transform.localScale.x > 0f)
                    {
                        normalizedHorizontalSpeed = 5f;
                    }
                    else
                    {
                        normalizedHorizontalSpeed = -5f;
                    }
                    _velocity.y = Mathf.Sqrt(1.2f * -gravity);
                    flyHit();
                }
                else if (!isLeft && !isRight && !isKickEnd && !isHitEnd && !isKick && !isPunch && !isJumb && !isJumbKick)
                {
                    normalizedHorizontalSpeed = 0;
                    if (_controller.isGrounded)
                    {
                        _animator.Play(Animator.StringToHash("Idle"));
                    }
                }
            }
        }
        else
        {
            normalizedHorizontalSpeed = 0;
        }
        if (!stateInfo.IsName("FireKickHeart") && !stateInfo.IsName("Floor") && !stateInfo.IsName("GetUp"))
        {
            // The combo resets after 50 consecutive Idle or Run frames, about 0.83 s at 60 fps, so
            // the timing depends on frame rate. Any other state restarts the count.
            if (stateInfo.IsName("Idle") || stateInfo.IsName("Run"))
            {
                timeCombo++;
                if (timeCombo == 50)
                {
                    hitCount = 1;
                    timeCombo = 0;
                }
                countPower = 0;
            }
            else
            {
                if (stateInfo.IsName("power"))
                {
                    // The power burst fires when normalizedTime lands in a 1% window; countPower
                    // keeps it and its sound to one per use.
                    if (stateInfo.normalizedTime >= 0.2f && stateInfo.normalizedTime < 0.21f)
                    {
                        countPower++;
                        if (countPower == 1)
                        {
                            InstancePower(transform.localPosition);
                            GetComponent<AudioSource>().PlayOneShot(powerSound);
                        }
                        showLine = true;
                    }
                    else if (stateInfo.normalizedTime > 0.8f)
                    {
                        showLine = false;
                    }
                }
                else if (stateInfo.IsName("thunder"))
                {
                    // Thunder fires its sound and bolts on the first frame of the state.
                    countPower++;
                    if (countPower == 1)
                    {
                        GetComponent<AudioSource>().PlayOneShot(thunderSound2);
                        InstanceThunder(transform.position);
                    }
                }
                else if (stateInfo.IsName("FireKick"))
                {
                    // The fire kick spawns a fire burst on every fifth frame of the state (counts
                    // 5, 10, 15 and so on).
                    countPower++;
                    if (countPower % 5 == 0)
                    {
                        InstanceFireKick(transform.localPosition);
                    }
                }
                timeCombo = 0;
            }
        }
        // Lerps toward the target. With ground damping 20 and dt 0.016, t = 0.32, so from rest
        // toward 8 the first frame reaches 2.56.
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
        _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

        // During the fire kick gravity is ignored and the player rises slowly at 1 unit per
        // second.
        if (stateInfo.IsName("FireKick"))
        {
            _velocity.y = 1;
        }
        else
        {
            _velocity.y += gravity * Time.deltaTime;
        }

        // The controller takes a displacement, so velocity is scaled by deltaTime here.
        _controller.move(_velocity * Time.deltaTime);
    }
    /// <summary>
    /// Sends a bullet or a bomb from the player the way it faces; the bomb flies in an arc.
    /// </summary>
    void InstanceShot(GameObject shot, float speedX, float speedY)
    {
        var clone = (GameObject)Instantiate(shot, transform.position, Quaternion.identity);
        // A negative x scale means the player faces left, so the horizontal speed is flipped. The
        // prefab needs a Rigidbody2D.
        if (transform.localScale.x < 0f)
        {
            speedX = -speedX;
        }
        clone.GetComponent<Rigidbody2D>().velocity = new Vector2(speedX, speedY);
    }
    /// <summary>
    /// Plays the clip once; the one-second wait ends the coroutine with nothing after it.
    /// </summary>
    private IEnumerator startThunderSound(AudioClip thunderSound)
    {
        GetComponent<AudioSource>().PlayOneShot(thunderSound);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// A glow follows the player as its child for 1 s. Six fire clones are placed at z = -3 and at
    /// y - 1, y and y + 1: three unrotated and three turned -90° with moveForward off. The outer
    /// clones get diagonal velocities that differ by facing, and the middle ones keep the prefab's
    /// values.
    /// </summary>
    void InstanceFireKick(Vector3 pos)
    {
        var clone = (GameObject)Instantiate(glow, pos, Quaternion.identity);
        clone.transform.parent = transform;
        Destroy(clone, 1f);
        var clone1 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y, -3), fire.transform.localRotation);
        var clone2 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y - 1, -3), fire.transform.localRotation);
        var clone3 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y + 1, -3), fire.transform.localRotation);

        Quaternion target = Quaternion.Euler(0, 0, -90);
        var clone4 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y, -3), target);
        clone4.GetComponent<ThunderMove>().moveForward = false;
        var clone5 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y - 1, -3), target);
        clone5.GetComponent<ThunderMove>().moveForward = false;
        var clone6 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y + 1, -3), target);
        clone6.GetComponent<ThunderMove>().moveForward = false;
        if (transform.localScale.x > 0f)
        {
            clone2.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.5f, 0);
            clone3.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.5f, 0);
            clone5.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.2f, 0);
            clone6.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.2f, 0);
        }
        else
        {
            clone5.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.5f, 0);
            clone6.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.5f, 0);
            clone2.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.2f, 0);
            clone3.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.2f, 0);
        }
        
    }
    /// <summary>
    /// Bolts are placed relative to the camera rather than the player: at camera x - 3, -2, 0 and
    /// +3, at a fixed height of 4, or 2.5 in scene index 2. Dust is placed 0.5 and 1 to each side
    /// just below the player. Bolts last 3 s and dust 2.2 s.
    /// </summary>
    void InstanceThunder(Vector3 pos)
    {
        var clone = (GameObject)Instantiate(glow, pos, Quaternion.identity);
        Vector3 cameraPos = Camera.main.transform.position;
        float posY = 4f;
        if(Application.loadedLevel == 2)
        {
            posY = 2.5f;
        }
        var clone1 = (GameObject)Instantiate(thunderGreen, new Vector3(cameraPos.x, posY, -3), Quaternion.identity);
        clone1.GetComponent<ThunderMove>().moveForward = false;
        var clone2 = (GameObject)Instantiate(thunderRed, new Vector3(cameraPos.x - 3,posY, -3), Quaternion.identity);
        var clone3 = (GameObject)Instantiate(thunderYellow, new Vector3(cameraPos.x + 3, posY, -3), Quaternion.identity);
        var clone4 = (GameObject)Instantiate(thunderRed, new Vector3(cameraPos.x - 2, posY, -3), Quaternion.identity);
        clone4.GetComponent<ThunderMove>().moveForward = false;
        // The glow is parented only after it is spawned, so it then follows the player.
        clone.transform.parent = transform;

        var dustLeftClone = (GameObject)Instantiate(dustLeft, new Vector3(pos.x - 1, pos.y - 0.5f, pos.z), Quaternion.identity);
        var dustRightClone = (GameObject)Instantiate(dustRight, new Vector3(pos.x + 1, pos.y - 0.5f, pos.z), Quaternion.identity);
        var dustLeftClone1 = (GameObject)Instantiate(dustLeft, new Vector3(pos.x - 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);
        var dustRightClone1 = (GameObject)Instantiate(dustRight, new Vector3(pos.x + 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);


        Destroy(clone, 3f);
        Destroy(clone1, 3f);
        Destroy(clone2, 3f);
        Destroy(clone3, 3f);
        Destroy(clone4, 3f);

        Destroy(dustLeftClone, 2.2f);
        Destroy(dustRightClone, 2.2f);
        Destroy(dustLeftClone1, 2.2f);
        Destroy(dustRightClone1, 2.2f);

    }
    void InstancePower(Vector3 pos)
    {
        var clone = (GameObject)Instantiate(glow, pos, Quaternion.identity);
        clone.transform.parent = transform;

        var dustLeftClone = (GameObject)Instantiate(dustLeft, new Vector3(pos.x - 1, pos.y - 0.5f, pos.z), Quaternion.identity);
        var dustRightClone = (GameObject)Instantiate(dustRight, new Vector3(pos.x + 1, pos.y - 0.5f, pos.z), Quaternion.identity);
        var dustLeftClone1 = (GameObject)Instantiate(dustLeft, new Vector3(pos.x - 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);
        var dustRightClone1 = (GameObject)Instantiate(dustRight, new Vector3(pos.x + 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);

        // The beam's side follows LineScript.distance, which Update sets to ±15 on each turn. The
        // beam is placed 1.69 ahead, and for the left side it is mirrored by negating its x and y
        // scale, on top of the 180° X rotation.
        if (LineScript.distance < 0)
        {
            powerObject = (GameObject)Instantiate(power, new Vector3(pos.x - 1.69f, pos.y - 0.1f, pos.z), Quaternion.Euler(new Vector3(180, 0, 0)));
            powerObject.transform.localScale = new Vector3(-powerObject.transform.localScale.x, -powerObject.transform.localScale.y, powerObject.transform.localScale.z);
        }
        else
        {
            powerObject = (GameObject)Instantiate(power, new Vector3(pos.x + 1.69f, pos.y + 0.1f, pos.z), Quaternion.Euler(new Vector3(180, 0, 0)));
        }
        Destroy(powerObject, 1.8F);
        Destroy(clone, 2.2f);
        Destroy(dustLeftClone, 2.2f);
        Destroy(dustRightClone, 2.2f);
        Destroy(dustLeftClone1, 2.2f);
        Destroy(dustRightClone1, 2.2f);
    }
    private GameObject powerObject;
    private GameObject powerEndObject;
    private GameObject powerMiddleObject;
    
    /// <summary>
    /// With hitTotal 6, punches cycle through hit1 to hit6.
    /// </summary>
    void hit()
    {
        isHitEnd = false;
        hitTotal = 6;
        StartCoroutine(PlayAnimationAsync("hit" + hitCount));
    }
    void sword()
    {
        isHitEnd = false;
        hitTotal = 3;
        // hitCount may still be as high as 6 from a punch combo, so it is clamped to pick sword1
        // to sword3.
        if(hitCount > 3)
        {
            hitCount = 3;
        }
        StartCoroutine(PlayAnimationAsync("sword" + hitCount));
    }

    void hammer()
    {
        isHitEnd = false;
        hitTotal = 3;
        if (hitCount > 3)
        {
            hitCount = 3;
        }
        StartCoroutine(PlayAnimationAsync("hammer" + hitCount));
    }
    void kick()
    {
        isKickEnd = false;
        hitTotal = 6;
        // Uses the same counter as punches, so hit1 followed by a kick plays kick2.
        StartCoroutine(PlayAnimationAsync("kick" + hitCount));
    }
    void rollKick()
    {
        // Clearing isRollKick stops Update from repeating the roll kick until the player moves
        // again.
        isRollKick = false;
        StartCoroutine(PlayAnimationRollKick());
    }

    void flyKick()
    {
        StartCoroutine(PlayAnimationFlyKick());
    }
    void flyHit()
    {
        StartCoroutine(PlayAnimationFlyHit());
    }
    public static bool isRollKick = false;
    public static bool isFlyKick = false;
    public static bool isFlyHit = false;
    /// <summary>
    /// After waiting the length reported by the state info, it clears isFlyHit so Update's Run
    /// branch can start another flying punch.
    /// </summary>
    IEnumerator PlayAnimationFlyHit()
    {
        _animator.Play(Animator.StringToHash("hitfly"));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
        isFlyHit = false;
    }
    IEnumerator PlayAnimationFlyKick()
    {
        _animator.Play(Animator.StringToHash("kickfly"));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
        isFlyKick = false;
        
    }
    IEnumerator PlayAnimationRollKick()
    {
        _animator.Play(Animator.StringToHash("rolekick"));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
    }

    /// <summary>
    /// Advances the combo: when hitCount reaches hitTotal + 1 it wraps to 1 and arms the leaping
    /// kick. With hitTotal 6, hitCount 6 becomes 7 and then 1. The waits that follow only delay the
    /// end of the coroutine, because nothing runs after them.
    /// </summary>
    IEnumerator PlayAnimationAsync(string animationName)
    {
        _animator.Play(Animator.StringToHash(animationName));

        hitCount++;
        if (hitCount >= hitTotal + 1)
        {
            hitCount = 1;
            isJumbKick = true;
        }else
        {
            isJumbKick = false;
        }
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        if(hitTotal == 6)
        {
            yield return new WaitForSeconds(stateInfo.length + 0.65f);
        }else if(animationName.IndexOf("sword") >= 0)
        {
            yield return new WaitForSeconds(stateInfo.length - 0.5f);
        }else
        {
            yield return new WaitForSeconds(stateInfo.length);
        }

       
    }
    /// <summary>
    /// Facing right, the effect is offset by (+marginX, +marginY). When isBack is set, it is
    /// mirrored and shifted left by half of marginX, so a margin of 1 gives +1 or -0.5. The effect
    /// lasts 0.3 s. The four helpers below work the same way with other prefabs and lifetimes.
    /// </summary>
    void InstanceBloodHight(Transform colTransform ,float marginX, float marginY)
    {
        var pos = colTransform.position;
        var clone = (GameObject)Instantiate(bloodHight, pos, transform.localRotation);
        if (!isBack)
        {
            clone.transform.position = new Vector3(clone.transform.position.x + marginX, clone.transform.position.y + marginY, clone.transform.position.z);
        }
        else
        {
            clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
            clone.transform.position = new Vector3(clone.transform.position.x - (marginX / 2), clone.transform.position.y + marginY, clone.transform.position.z);
        }
        Destroy(clone, 0.3f);
    }
    void InstanceBloodSword(Transform colTransform, float marginX, float marginY)
    {
        var pos = colTransform.position;
        var clone = (GameObject)Instantiate(bloodSword, pos, transform.localRotation);
        if (!isBack)
        {
            clone.transform.position = new Vector3(clone.transform.position.x + marginX, clone.transform.position.y + marginY, clone.transform.position.z);
        }
        else
        {
            clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
            clone.transform.position = new Vector3(clone.transform.position.x - (marginX / 2), clone.transform.position.y + marginY, clone.transform.position.z);
        }
        Destroy(clone, 0.3f);
    }
    void InstanceBloodLow(Transform colTransform, float marginX, float marginY)
    {
        var pos = colTransform.position;
        var clone = (GameObject)Instantiate(bloodLow, pos, transform.localRotation);
        if (!isBack)
        {
            clone.transform.position = new Vector3(clone.transform.position.x + marginX, clone.transform.position.y + marginY, clone.transform.position.z);
        }
        else
        {
            clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
            clone.transform.position = new Vector3(clone.transform.position.x - (marginX / 2), clone.transform.position.y + marginY, clone.transform.position.z);
        }
        Destroy(clone, 0.3f);
    }
    void InstanceHitLight1(Transform colTransform, float marginX, float marginY)
    {
        var pos = colTransform.position;
        var clone = (GameObject)Instantiate(hitLight1, pos, transform.localRotation);
        if (!isBack)
        {
            clone.transform.position = new Vector3(clone.transform.position.x + marginX, clone.transform.position.y + marginY, clone.transform.position.z);
        }
        else
        {
            clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
            clone.transform.position = new Vector3(clone.transform.position.x - (marginX / 2), clone.transform.position.y + marginY, clone.transform.position.z);
        }
        Destroy(clone, 0.5f);
    }
    void InstanceHitLight2(Transform colTransform, float marginX, float marginY)
    {
        var pos = colTransform.position;
        var clone = (GameObject)Instantiate(hitLight2, pos, transform.localRotation);
        if (!isBack)
        {
            clone.transform.position = new Vector3(clone.transform.position.x + marginX, clone.transform.position.y + marginY, clone.transform.position.z);
        }
        else
        {
            clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
            clone.transform.position = new Vector3(clone.transform.position.x - (marginX / 2), clone.transform.position.y + marginY, clone.transform.position.z);
        }
        Destroy(clone, 0.2f);
    }
    void InstanceHitLight3(Transform colTransform, float marginX, float marginY)
    {
        var pos = colTransform.position;
        var clone = (GameObject)Instantiate(hitLight3, pos, transform.localRotation);
        if (!isBack)
        {
            clone.transform.position = new Vector3(clone.transform.position.x + marginX, clone.transform.position.y + marginY, clone.transform.position.z);
        }
        else
        {
            clone.transform.localScale = new Vector3(-clone.transform.localScale.x, clone.transform.localScale.y, clone.transform.localScale.z);
            clone.transform.position = new Vector3(clone.transform.position.x - (marginX / 2), clone.transform.position.y + marginY, clone.transform.position.z);
        }
        Destroy(clone, 0.5f);
    }

    /// <summary>
    /// Maps health to an x position. With the bar at x 100 and width 200, empty is -100, so 500 of
    /// 1000 maps to 0.
    /// </summary>
    void ShowHPBar()
    {
        var mapX = MapValue(currentHealth, 0, maxHealth, minXValue, maxXvalue);
        StartCoroutine(CoolShowHP(healthTransform.localPosition.x, mapX));
    }
    /// <summary>
    /// Steps the bar left by 8 each wait, about one frame, until it passes the target, so it
    /// settles within 8 of it. A higher target leaves the bar where it is, so healing does not
    /// visibly refill it.
    /// </summary>
    IEnumerator CoolShowHP(float currentXPos, float nextXpos)
    {
        var x = currentXPos;
        while (x >= nextXpos)
        {
            healthTransform.localPosition = new Vector3(x, cacheY);
            yield return new WaitForSeconds(0.001f);
            x -= 8;
        }
    }

    void ShowManaBar()
    {
        var mapX = MapValue(currentMana, 0, maxMana, minXValueMana, maxXvalueMana);
        StartCoroutine(CoolShowMana(manaTransform.localPosition.x, mapX));
    }

    /// <summary>
    /// The rightward version of the HP slide, used when mana rises.
    /// </summary>
    IEnumerator CoolShowMana(float currentXPos, float nextXpos)
    {
        var x = currentXPos;
        while (x <= nextXpos)
        {
            manaTransform.localPosition = new Vector3(x, cacheYMana);
            yield return new WaitForSeconds(0.001f);
            x += 8;
        }
    }
    /// <summary>
    /// The leftward version, used when mana is spent down to 0.
    /// </summary>
    IEnumerator CoolDownShowMana(float currentXPos, float nextXpos)
    {
        var x = currentXPos;
        while (x >= nextXpos)
        {
            manaTransform.localPosition = new Vector3(x, cacheYMana);
            yield return new WaitForSeconds(0.001f);
            x -= 8;
        }
    }

    /// <summary>
    /// Linear remap from the input range to the output range: with 0 to 100 mapped onto 10 to 210,
    /// an input of 50 gives 110. inMax must differ from inMin.
    /// </summary>
    private float MapValue(float x, float inMin, float inMax, float outMin, float outMax)
    {
        return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }

    /// <summary>
    /// Kinds: 1 is stomach, 2 head, 3 floor, 4 boss fire. Kind 4 waits 1.3 s longer instead of 0.65
    /// s. Death is checked at once, before the wait, and the matching flag is cleared only after
    /// it.
    /// </summary>
    IEnumerator PlayHit(string animName,int kind)
    {
        _animator.Play(Animator.StringToHash(animName));

        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);

        float marginlenght = 0.65f;
        if(kind == 4)
        {
            isBossFire = true;
            marginlenght = 1.3f;
        }

        if (CurrenBlood <= 0)
        {
            StartCoroutine(PlayerDie());
        }
        yield return new WaitForSeconds(stateInfo.length + marginlenght);
        if(kind == 1)
        {
            isStomach = false;
        }
        else if (kind == 2)
        {
            isHead = false;
        }
        else if (kind == 3)
        {
            isFloor = false;
        }else if (kind == 4)
        {
            isBossFire = false;
        }
    }
    /// <summary>
    /// Increments the "First" pref, then sets isDestroy, which freezes Update and OnGUI. It plays
    /// the death animation and clip, and removes the player's GameObject after the reported state
    /// length.
    /// </summary>
    IEnumerator PlayerDie()
    {
        PlayerPrefs.SetInt("First", PlayerPrefs.GetInt("First") + 1);
        isDestroy = true;
        _animator.Play(Animator.StringToHash("PlayerDie"));
        GetComponent<AudioSource>().PlayOneShot(playerDie);
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
        Destroy(gameObject);
    }
}
