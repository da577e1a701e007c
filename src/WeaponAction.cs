/*
 * Applies melee hits while the parent's Animator plays a listed sword or hammer state and this
 * trigger overlaps an enemy or the boss. Each hit adds mana to the parent's PlayerAction and
 * drains the current weapon's energy in ButtonAction's shared list. Non-boss enemies also get a
 * blood effect, a hit-location flag and damage. Start must run first, because it fetches
 * ButtonAction and the Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponAction : MonoBehaviour
{

    public float effectSpawRateLight = 10f;
    public float hitRateLight;

    private float timetoSpawEffectLight = 0f;
    private float timeToHitLight = 0f;
    private Animator _animator;
    
    public GameObject bloodSword;
    public int damageWeapon = 20;
    public int manaWeapon = 5;
    public int manaPlayerPlus = 10;
    public ButtonAction ButtonAction;




    // Start is called before the first frame update
    void Start()
    {
        // ButtonAction is found by object name, and the weapon must be a child of an object that
        // carries both an Animator and a PlayerAction.
        this.ButtonAction = GameObject.Find("ButtonAction").GetComponent<ButtonAction>();
        _animator = transform.parent.gameObject.GetComponent<Animator>();
    }


    void OnTriggerStay2D(Collider2D col)
    {
        AnimatorStateInfo currentStateInfo = _animator.GetCurrentAnimatorStateInfo(0);

        if (currentStateInfo.IsName("sword1") || currentStateInfo.IsName("sword2") || currentStateInfo.IsName("sword3") || currentStateInfo.IsName("hammer1") || currentStateInfo.IsName("hammer2") || currentStateInfo.IsName("hammer3"))
        {
            if (col.name.IndexOf("Enemy") >= 0 || col.name == "Boss")
            {
                // Both time gates must pass: the outer one allows at most hitRateLight hits per
                // second, and the inner one at most effectSpawRateLight, which at 10 is once per
                // 0.1 s. The outer deadline still advances when the inner gate blocks.
                if (Time.time >= timeToHitLight)
                {
                    timeToHitLight = Time.time + 1f / hitRateLight;
                    if (Time.time >= timetoSpawEffectLight)
                    {
                        timetoSpawEffectLight = Time.time + 1f / effectSpawRateLight;
                        transform.parent.gameObject.GetComponent<PlayerAction>().CurrenManaPower += manaPlayerPlus;
                        // Energy is floored at zero, so 3 energy with manaWeapon 5 becomes 0
                        // rather than -2.
                        if (ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] - manaWeapon > 0)
                        {
                            ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] -= manaWeapon;
                        }
                        else
                        {
                            ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] = 0;
                        }

                        // The boss gets no effect or damage here.
                        if(col.name != "Boss")
                        {
                            InstanceHitCombo(currentStateInfo, col.gameObject);
                        }

                        
                    }
                }
            }



            
        }

    }



    void InstanceHitCombo(AnimatorStateInfo stateInfo, GameObject col)
    {
        Vector3 posEnemy = col.transform.localPosition;
        bool isBackEnemy = col.gameObject.GetComponent<EnemyControl>().isBack;
        InstanceBloodSword(new Vector3(posEnemy.x + 1f , posEnemy.y + 0.8f, posEnemy.z),  isBackEnemy);
        

        // sword3 flags a floor hit, and every other listed state flags a head hit.
        if (stateInfo.IsName("sword3"))
        {
            col.gameObject.GetComponentInChildren<EnemyControl>().isFloor = true;
        }
        else
        {
            col.gameObject.GetComponentInChildren<EnemyControl>().isHead = true;
        }
        col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageWeapon;
    }

    void InstanceBloodSword(Vector3 pos, bool isBack)
    {
        GameObject blood = (GameObject)Instantiate(bloodSword, pos, transform.localRotation);
        // Mirrors the effect horizontally for enemies facing back, and the effect is removed after
        // 0.3 s.
        if (isBack)
        {
            blood.transform.localScale = new Vector3(-blood.transform.localScale.x, blood.transform.localScale.y, blood.transform.localScale.z);
        }
        Destroy(blood, 0.3f);
    }

  

}
