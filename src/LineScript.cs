/*
 * Draws a horizontal line that grows from the object's position while PlayerAction.showLine is
 * true, adding trigger boxes as it grows. When the flag is false, it hides the line and clears the
 * boxes. The hidden branch in Update sets the origin and destination that the drawing branch uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineScript : MonoBehaviour {

    LineRenderer line;//指向此腳本組件的LineRenderer組件
    float counter;
    float dist;//兩端之間的距離        

    public static float distance=15.0f;

    Vector3 origin;//攻擊線的起點
    Vector3 destination;//攻擊線的終點

    public float lineDrawSpeed = 6f;//攻擊線畫出速度

    CapsuleCollider capsule;

    public float lineWidth;


    int count=0;
    /// <summary>
    /// origin and destination are still zero here, so dist starts at 0 and nothing is drawn until a
    /// frame with showLine false sets real endpoints.
    /// </summary>
    void Start () 
    {
        line =  this.gameObject.GetComponent<LineRenderer>();

        line.SetPosition(0,origin);//設定線條生成的起點座標
        dist =  Vector3.Distance(origin, destination);//計算起點與終點之間的距離

        line.enabled = false;
    }

    void Update () 
    {
        //如果允許穿越攻擊
        if(PlayerAction.showLine)
        {
            //播放穿越攻擊的音效
            if(!line.enabled)
            {
                // Sound plays only on the frame the line switches from hidden to shown, not on
                // each frame it stays visible.
                this.GetComponent<AudioSource>().Play();
            }

            //顯示線條
            line.enabled = true;

            if( counter  < dist )//是否超過制定的距離範圍
            {
                counter += 0.1f / lineDrawSpeed; //計量 0.1 / 6 = 0.01666667

                // Mathf.Lerp clamps counter to 0..1, so at the default speed the end reaches dist
                // after about 60 frames and stays there while counter keeps rising toward dist.
                float x =  Mathf.Lerp(0, dist, counter);

                Vector3 pointA =  ( x * Vector3.Normalize(destination - origin) ) + origin;

                line.SetPosition (1, pointA);//設定線條的第二個點

                if(count<12)
                {
                    BoxCollider2D collider_box=this.gameObject.AddComponent<BoxCollider2D>();
                    // count / 2 is integer division, so the first 12 frames add boxes at x offsets
                    // 0, 0, 1, 1 up to 5, 5.
                    collider_box.offset=new Vector2(count/2,0);
                    collider_box.size=new Vector2(1,1);
                    collider_box.isTrigger =true;
                }
                count++;
             }
        }
        else
        {
            //隱藏線條
            line.enabled = false;
            counter=0;
            origin = this.gameObject.transform.position;  
            destination = new Vector3(origin.x+distance,origin.y,origin.z);
            line.SetPosition(0,origin);//設定線條生成的起點座標
            dist =  Vector3.Distance(origin, destination);//計算起點與終點之間的距離             
            // Every box goes on the first hidden frame.
            foreach(BoxCollider2D box in this.GetComponents<BoxCollider2D>())
            {
                 Destroy(box);//刪除
            }
            count=0;
        }

    }

      IEnumerator FireLaser()
      {

              //顯示線條
              line.enabled = true;


                //如果允許穿越攻擊
              while (PlayerAction.showLine)
              {
                  Ray ray = new Ray(this.transform.position, transform.right);//建立射線資訊
                  line.SetPosition(0, ray.origin);//設定線條的第一個點

                  RaycastHit hit;//射線碰撞訊息
                  if (Physics.Raycast(ray, out hit, 100))
                  {
                      line.SetPosition(1, hit.point);//設定線條的第二個點
                      if (hit.rigidbody)
                          hit.rigidbody.AddForceAtPosition(this.transform.right * 1, hit.point);
                  }
                  else
                      line.SetPosition(1, ray.GetPoint(60));//設定線條的第二個點

                  yield return new WaitForSeconds(2.0f);
              }

              //隱藏線條
              line.enabled = false;
      }

}
