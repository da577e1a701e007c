/*
 * Empty component: it declares no fields or methods and does nothing.
 */
using UnityEngine;

public class EnemyBullet_Shotgun_Script: MonoBehaviour
{
}
