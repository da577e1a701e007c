/*
 * Spawns a random group of enemies when this object's trigger meets a boundary collider, then
 * randomises each clone's colour and stats. OnTriggerEnter2D filters colliders by name, picks the
 * group size from the shared ButtonAction.enemyTotal counter, clones the enemy prefab and passes
 * each clone to ChooseColor. ChooseColor picks one of seven types and writes base values into the
 * clone's EnemyControl. Depending on the same counter, it may replace them with a larger, stronger
 * variant. The only state kept between triggers is the name of the last collider that produced a
 * spawn.
 */
using UnityEngine;

public class GenerateEnemies : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every spawn; it must carry a SpriteRenderer and an EnemyControl, since
    /// ChooseColor writes to both on each clone.
    /// </summary>
    public GameObject enemy;

    /// <summary>
    /// Name of the last collider that triggered a spawn. Starting it at MinBound01 means the first
    /// pass through a collider of that name spawns nothing, and a collider only spawns again after
    /// a differently named one has been entered.
    /// </summary>
    private string colliderGenerate="MinBound01";
    void OnTriggerEnter2D(Collider2D col)
    {
        // Only colliders whose name contains MinBound0 count, so a name such as MinBound01 or
        // MinBound02 qualifies while other triggers are ignored.
        if(col.name.IndexOf("MinBound0")>=0)
        {
            // Touching the same boundary twice in a row does not spawn a second group.
            if(colliderGenerate!=col.name) 
            {
                // Random.Range with int bounds excludes the maximum, so this gives 1 to 3 enemies;
                // the tiers below widen it to 1 to 5 once enemyTotal reaches 50 and to 1 to 7 from
                // 150 on.
                int numberEnemies=Random.Range(1,4);
                if(ButtonAction.enemyTotal>=50)
                {
                   numberEnemies=Random.Range(1, 6);  
                    if(ButtonAction.enemyTotal>=150)
                    {
                        numberEnemies=Random.Range(1,8);  
                    }
                }
                
                for(int i=0;i<numberEnemies;i++)
                {           
                    //生成敵軍
                    float x=Random.Range(col.transform.position.x+1.0f,col.transform.position.x+6.5f);
                    // Each clone gets a float x drawn between 1 and 6.5 units right of the
                    // boundary, for example 11 to 16.5 for a boundary at x = 10; y and z are
                    // fixed, and the prefab's own local rotation is reused.
                    GameObject enemyClone =(GameObject)Instantiate(enemy, new Vector3(x,0.47f,-3.9f),enemy.transform.localRotation);
                    // Stats are assigned right after Instantiate returns, so they are in place
                    // before the clone's Start or Update runs.
                    ChooseColor(enemyClone);    
                }
                // Recorded only after a spawn, so ignored colliders leave the last name unchanged.
                colliderGenerate=col.name;
            }
        }
    }

   /// <summary>
   /// Rolls a type from 1 to 7 with equal odds and sets the sprite colour plus maxHealth, maxRange,
   /// startHit and goldCount. It may then overwrite those four values and the scale with a
   /// strengthened set. The tier is read from ButtonAction.enemyTotal at call time. Below 50 no
   /// strengthening happens. From 50 to 149, a roll of 1 to 9 strengthens on 3, 6 or 9 (one in
   /// three) at scale 2.8. From 150 up, it strengthens on even rolls at scale 3. Unstrengthened
   /// clones keep the prefab scale.
   /// </summary>
   void ChooseColor(GameObject enemy)
    {
        //隨機顏色
        int enemyColor=Random.Range(1,8);
        // Random.Range(1, 8) yields 1 to 7, so every value has a case and no default is needed.
        switch (enemyColor)
        {
            // Type 1 has the lowest base health and gold; in every case the strengthened values
            // replace all four stats rather than adding to them.
            case 1:  
                enemy.GetComponent<SpriteRenderer >().color = Color.red;
                enemy.GetComponent<EnemyControl>().maxHealth=60;//血量
                enemy.GetComponent<EnemyControl>().maxRange=600;//射程
                enemy.GetComponent<EnemyControl>().startHit=300;//射速
                enemy.GetComponent<EnemyControl>().goldCount=10;
                // Middle tier, enemyTotal 50 to 149 inclusive; the else branch covers 150 and
                // above, and totals under 50 skip both, keeping the base stats.
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    // Example: a roll of 6 gives 6 % 3 == 0, so this type becomes 100 health,
                    // startHit 200 and 30 gold at scale 2.8; a roll of 7 keeps the base 60 health.
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                        enemy.GetComponent<EnemyControl>().maxHealth=100;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=200;
                        enemy.GetComponent<EnemyControl>().goldCount=30;
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    // A roll of 4 passes (4 % 2 == 0) and raises maxRange to 1000 along with
                    // health and gold; a roll of 5 leaves the base stats in place.
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=150;
                          enemy.GetComponent<EnemyControl>().maxRange=1000;
                          enemy.GetComponent<EnemyControl>().startHit=200;
                          enemy.GetComponent<EnemyControl>().goldCount=100;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }
                
                break;
            // Type 2 follows the same pattern; its top-tier variant is the only one with maxRange
            // 1600.
            case 2:  
                enemy.GetComponent<SpriteRenderer >().color =Color.cyan;
                enemy.GetComponent<EnemyControl>().maxHealth=70;
                enemy.GetComponent<EnemyControl>().maxRange=600;
                enemy.GetComponent<EnemyControl>().startHit=300;
                enemy.GetComponent<EnemyControl>().goldCount=20;
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.GetComponent<EnemyControl>().maxHealth=120;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=150;
                        enemy.GetComponent<EnemyControl>().goldCount=50;
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=180;
                          enemy.GetComponent<EnemyControl>().maxRange=1600;//射程
                          enemy.GetComponent<EnemyControl>().startHit=200;//射速
                          enemy.GetComponent<EnemyControl>().goldCount=150;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }

                break;
            case 3:  
                enemy.GetComponent<SpriteRenderer >().color = Color.yellow;
                enemy.GetComponent<EnemyControl>().maxHealth=80;
                enemy.GetComponent<EnemyControl>().maxRange=600;
                enemy.GetComponent<EnemyControl>().startHit=300;
                enemy.GetComponent<EnemyControl>().goldCount=35;
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.GetComponent<EnemyControl>().maxHealth=150;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=100;
                        enemy.GetComponent<EnemyControl>().goldCount=70;
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=200;
                          enemy.GetComponent<EnemyControl>().maxRange=1000;
                          enemy.GetComponent<EnemyControl>().startHit=150;
                          enemy.GetComponent<EnemyControl>().goldCount=190;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }

                break;
            case 4:  
                enemy.GetComponent<SpriteRenderer >().color =Color.green;
                enemy.GetComponent<EnemyControl>().maxHealth=90;
                enemy.GetComponent<EnemyControl>().maxRange=600;
                enemy.GetComponent<EnemyControl>().startHit=300;
                enemy.GetComponent<EnemyControl>().goldCount=38;
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.GetComponent<EnemyControl>().maxHealth=180;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=50;
                        enemy.GetComponent<EnemyControl>().goldCount=130;
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=250;
                          enemy.GetComponent<EnemyControl>().maxRange=1000;
                          enemy.GetComponent<EnemyControl>().startHit=100;
                          enemy.GetComponent<EnemyControl>().goldCount=250;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }

                break;
            // Type 5 is the first with a base maxRange below 600 (500), and its strengthened
            // mid-tier variant raises range back to 600.
            case 5:  
                enemy.GetComponent<SpriteRenderer >().color =Color.blue;
                enemy.GetComponent<EnemyControl>().maxHealth=120;
                enemy.GetComponent<EnemyControl>().maxRange=500;
                enemy.GetComponent<EnemyControl>().startHit=200;
                enemy.GetComponent<EnemyControl>().goldCount=40;
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.GetComponent<EnemyControl>().maxHealth=200;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=30;
                        enemy.GetComponent<EnemyControl>().goldCount=150;
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=250;
                          enemy.GetComponent<EnemyControl>().maxRange=1000;
                          enemy.GetComponent<EnemyControl>().startHit=50;
                          enemy.GetComponent<EnemyControl>().goldCount=300;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }

                break;
                case 6:  
                // Channel values on a 0 to 255 scale are divided by 255f because Color takes
                // components in the 0 to 1 range.
                enemy.GetComponent<SpriteRenderer >().color = new Color(75/255f, 0, 130/255f);
                enemy.GetComponent<EnemyControl>().maxHealth=150;
                enemy.GetComponent<EnemyControl>().maxRange=400;
                enemy.GetComponent<EnemyControl>().startHit=200;
                enemy.GetComponent<EnemyControl>().goldCount=50;
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.GetComponent<EnemyControl>().maxHealth=250;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=20;
                        enemy.GetComponent<EnemyControl>().goldCount=200;
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=300;
                          enemy.GetComponent<EnemyControl>().maxRange=1000;
                          enemy.GetComponent<EnemyControl>().startHit=30;
                          enemy.GetComponent<EnemyControl>().goldCount=350;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }

                break;
                // Type 7 has the shortest base maxRange (100), the lowest base startHit (50) and
                // the most gold when strengthened, 250 and 550.
                case 7:  
                enemy.GetComponent<SpriteRenderer >().color = new Color(139/255f, 0, 255/255f);
                enemy.GetComponent<EnemyControl>().maxHealth=200;
                enemy.GetComponent<EnemyControl>().maxRange=100;
                enemy.GetComponent<EnemyControl>().startHit=50;
                enemy.GetComponent<EnemyControl>().goldCount=70;
                if(ButtonAction.enemyTotal>=50 && ButtonAction.enemyTotal<150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%3==0)//強化1/3機率
                    {
                        enemy.GetComponent<EnemyControl>().maxHealth=350;
                        enemy.GetComponent<EnemyControl>().maxRange=600;
                        enemy.GetComponent<EnemyControl>().startHit=10;
                        enemy.GetComponent<EnemyControl>().goldCount=250;
                        enemy.transform.localScale=new Vector3(2.8f,2.8f,1);
                    }

                }
                else if(ButtonAction.enemyTotal>=150)
                {
                    int strengthen=Random.Range(1,10);
                    if(strengthen%2==0)//強化1/2機率
                    {
                          enemy.GetComponent<EnemyControl>().maxHealth=500;
                          enemy.GetComponent<EnemyControl>().maxRange=1000;
                          enemy.GetComponent<EnemyControl>().startHit=10;
                          enemy.GetComponent<EnemyControl>().goldCount=550;
                          enemy.transform.localScale=new Vector3(3,3,1);
                    }
                }

                break;
        }
    }
}
