/*
 * Deals an enemy's strength as pain to the player when this sphere hits a Player-layer object
 * during an attack, then clears isAttacking so each attack lands at most once. Hits by a mega boss
 * are also counted.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class EnemyAttackSphere : MonoBehaviour
{
	public EnemyController enemyController;


	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Player") && enemyController.isAttacking)
		{
			collision.gameObject.transform.root.GetComponent<PlayerController>().AddPain(
				enemyController.strength, collision.contacts[0].point);
			if (enemyController.isMegaBoss)
			{
				enemyController.gameControllerScript.megaBossController.numberOfHits++;
			}
			EffectManager.instance.SmokeEffect(collision.contacts[0].point);
			EffectManager.instance.PunchEffect(collision.contacts[0].point);
			enemyController.isAttacking = false;
		}
	}
}
