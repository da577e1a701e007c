/*
 * An enemy weapon hitbox: while a player overlaps it during its parent's sword1, sword2 or sword3
 * animation state, a hit raises the player's mana, spawns a brief blood effect near the player and
 * subtracts the weapon's damage. Two timers throttle hits, and both must have elapsed. The
 * parent's Animator is cached in Start and read on every trigger-stay step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WeaponEnemyAction : MonoBehaviour
{
    private float timetoSpawEffectLight;
    public  float effectSpawRateLight = 10f;

    private float timeToHitLight;
    public  float hitRateLight;

    private Animator _animator;

    public GameObject hitLight;
    public GameObject bloodSword;

    public int damageWeapon = 20;

    public int manaWeapon = 15;

    public int manaPlayerPlus = 20;
    void Start()
    {  
        // Needs a parent with an Animator; otherwise _animator stays null and the state read in
        // OnTriggerStay2D throws.
        _animator = transform.parent.gameObject.GetComponent<Animator>();
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        AnimatorStateInfo currentState = _animator.GetCurrentAnimatorStateInfo(0);

        if (col.name.IndexOf("Player") >= 0 )
        {
            if (currentState.IsName("sword1") ||
                currentState.IsName("sword2") ||
                currentState.IsName("sword3"))
            {
                if (Time.time >= timeToHitLight )
                {
                    // With hitRateLight 2, the next hit is allowed 0.5 s later; at 0 the delay
                    // becomes infinite and no later hit passes.
                    timeToHitLight = Time.time + 1f / hitRateLight;
                    if (Time.time >= timetoSpawEffectLight)
                    {
                        // With effectSpawRateLight 10, at most one hit every 0.1 s. The first
                        // timer has already advanced, so a hit blocked here is skipped, not
                        // delayed.
                        timetoSpawEffectLight = Time.time + 1f / effectSpawRateLight;
                        col.gameObject.GetComponent<PlayerAction>().CurrenManaPower += manaPlayerPlus;
                        InstanceHitCombo(currentState, col.gameObject);
                    }
                }
            }
        }
    }

    void InstanceHitCombo(AnimatorStateInfo stateInfo, GameObject col)
    {
        Vector3 pos = col.transform.localPosition;
        bool isBack = col.gameObject.GetComponent<PlayerAction>().isBack;
        InstanceBloodSword(new Vector3(pos.x + 1f, pos.y + 0.8f, pos.z), isBack);
        // The final combo state marks the player with isFloor, while the earlier two mark isHead.
        if (stateInfo.IsName("sword3"))
        {
            col.gameObject.GetComponentInChildren<PlayerAction>().isFloor = true;
        } else
        {
            col.gameObject.GetComponentInChildren<PlayerAction>().isHead = true;
        }
        col.gameObject.GetComponentInChildren<PlayerAction>().CurrenBlood -= damageWeapon;
    }

    void InstanceBloodSword(Vector3 pos, bool isBack)
    {
        GameObject blood = Instantiate(bloodSword, pos, transform.localRotation) as GameObject;

        if(isBack)
        {
            // Mirrors the effect on x when the player's isBack is set.
            blood.transform.localScale = new Vector3(-blood.transform.localScale.x, blood.transform.localScale.y, blood.transform.localScale.z);
        }
        // The effect object is destroyed 0.3 s after spawning.
        Destroy(blood, 0.3f);
    }
}
