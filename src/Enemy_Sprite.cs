/*
 * Relays Attack and Attack_Fin calls to the Enemy referenced by the enemy field.
 */
using UnityEngine;

public class Enemy_Sprite : MonoBehaviour {

	public Enemy enemy;

	public void Attack()
	{
		enemy.Attack();
	}

	public void Attack_Fin()
	{
		enemy.Attack_Fin();
	}

}
