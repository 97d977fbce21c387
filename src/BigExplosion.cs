/*
 * Blast that deals 1000 damage to touched Enemy-tagged objects, or deregisters and destroys those
 * without a DamageAcceptor; it destroys itself once scale x passes 10.
 */
using UnityEngine;

public class BigExplosion : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Enemy"))
		{
			var acceptor = other.GetComponent<DamageAcceptor>();
			if(acceptor)
			{
				acceptor.Damage(1000);
				return;
			}
			Singleton<GlobalTrigger>.instance.OnTriggerExit2D(other);
			Destroy(other.gameObject);
		}
	}

	void Update()
	{
		if(transform.localScale.x > 10f)
			Destroy(gameObject);
	}
}
