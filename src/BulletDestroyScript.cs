/*
 * Handles a projectile's hits and lifetime. Plain bullets spawn a hit particle on contact, vanish
 * at the camera-edge collider and mark hits on the boss with a blood effect. Bombs play a throw
 * animation, explode on contact with the ground or an enemy, and set flags on the EnemyControl of
 * each enemy they touch. Explore enlarges the object, plays the explosion and schedules removal.
 * Update makes the rigidbody kinematic on the next frame and requests a delayed Destroy as a
 * fallback.
 */
using UnityEngine;
using System.Collections;

public class BulletDestroyScript : MonoBehaviour
{

    public GameObject particleShot;
    /// <summary>
    /// When false, contacts neither explode the bomb, remove the bullet nor spawn the particle.
    /// Enemy flags and blood effects still apply.
    /// </summary>
    public bool isDestroy = true;
    public bool isBomb;
    private Animator _animator;
    public AudioClip explore;
    /// <summary>
    /// Counts ground and enemy overlaps reported by OnTriggerStay2D. Only the first two add extra
    /// trigger boxes.
    /// </summary>
    private int count;
    private bool isExplore;
    public GameObject bloodHight;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
        if (isBomb)
        {
            _animator.Play(Animator.StringToHash("throw"));
        }
    }

    /// <summary>
    /// Unity calls this on every physics step while an overlap lasts, so Explore restarts each
    /// step. The explosion sound plays only from OnTriggerEnter2D.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (isBomb)
        {
            if (col.name.IndexOf("BGCollider") >= 0 || col.name.IndexOf("Enemy") >= 0 || col.name.IndexOf("BGDie") >= 0)
            {
                if (isDestroy)
                {
                    StartCoroutine(Explore());
                }
                if (col.name.IndexOf("Enemy") >= 0)
                {
                    col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                    col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
                }
                count++;
                // Integer division: count 1 gives (1 + 1) / 2 = 1, a box at x offset 1, and count
                // 2 gives -2 / 2 = -1, a box at offset -1. This widens the trigger to both sides
                // for 2 s.
                if (count <= 2)
                {
                    BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
                    if (count == 1)
                    {
                        box.offset = new Vector2((count + 1) / 2, 0f);
                    }
                    else
                    {
                        box.offset = new Vector2(-count / 2, 0f);
                    }
                    box.size = new Vector2(1f, 1f);
                    box.isTrigger = true;
                    Destroy(box, 2f);
                }

            }
            // Enemies still overlapping while the explosion plays are flagged too, even without
            // touching ground.
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("explore") && col.name.IndexOf("Enemy") >= 0)
            {
                col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (isBomb)
        {
            if (col.gameObject.name.IndexOf("BGCollider") >= 0 || col.gameObject.name.IndexOf("Enemy") >= 0 || col.gameObject.name.IndexOf("BGDie") >= 0)
            {
                if (isDestroy)
                {
                    GetComponent<AudioSource>().PlayOneShot(explore);
                    StartCoroutine(Explore());
                }
                if (col.name.IndexOf("Enemy") >= 0)
                {
                     col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                     col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
                }


            }
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("explore") && col.name.IndexOf("Enemy") >= 0)
            {
                col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
            }
        }
        else if (col.gameObject.name.IndexOf("ColliderMaxCamera") >= 0)
        {
            if (isDestroy)
            {
                Destroy(gameObject);
            }

        }
        else if(col.name == "Boss" )
        {
            if (col.transform.localScale.x < 0)
            {
                InstanceBloodHight(col.transform, 0, 0, false);
            }
            else
            {
                InstanceBloodHight(col.transform, 0, 0, true);
            }
        }
        // Runs for bombs and bullets alike, on any contact except the camera edge.
        if (particleShot != null && isDestroy)
        {
            if (col.gameObject.name.IndexOf("ColliderMaxCamera") < 0)
            {
                GameObject particle = (GameObject)Instantiate(particleShot, transform.position, Quaternion.identity);
                Destroy(particle, 1f);
            }
        }
    }

    /// <summary>
    /// Triples-ish the scale to 2.8 and plays the explosion. It waits the clip's length and
    /// destroys 0.3 s later only if the animator already reports the explore state. Otherwise the
    /// coroutine ends, and Update's delayed Destroy removes the object.
    /// </summary>
    IEnumerator Explore()
    {
        transform.localScale = new Vector3(2.8f, 2.8f, 1f);
        _animator.Play(Animator.StringToHash("explore"));
        isExplore = true;
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("explore"))
        {

            yield return new WaitForSeconds(stateInfo.length);
            Destroy(gameObject, 0.3f);
        }
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        // Set by Explore, so from the next frame the rigidbody no longer reacts to forces.
        if (isExplore)
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
            isExplore = false;
        }
        // Requested every frame: 1.5 s for bullets, 10.5 s for bombs.
        if (!isBomb)
        {

            Destroy(gameObject, 1.5f);
        }
        else
        {
            Destroy(gameObject, 10.5f);
        }
    }

    /// <summary>
    /// Spawns at the hit object's position using this projectile's rotation, and lasts 0.3 s. When
    /// isBack is true the effect is mirrored. The caller passes true for a boss with positive x
    /// scale.
    /// </summary>
    private void InstanceBloodHight(Transform colTransform, float marginX, float marginY, bool isBack)
    {
        Vector3 position = colTransform.position;
        GameObject bloodOB = (GameObject)Instantiate(bloodHight, position, transform.localRotation);
        if (!isBack)
        {
            bloodOB.transform.position = new Vector3(bloodOB.transform.position.x+ marginX, bloodOB.transform.position.y + marginY, bloodOB.transform.position.z);
        }
        else
        {
            bloodOB.transform.localScale = new Vector3(-bloodOB.transform.localScale.x, bloodOB.transform.localScale.y, bloodOB.transform.localScale.z);
            bloodOB.transform.position = new Vector3(bloodOB.transform.position.x - (marginX / 2), bloodOB.transform.position.y + marginY, bloodOB.transform.position.z);
        }

        Destroy(bloodOB, 0.3f);
    }
}
