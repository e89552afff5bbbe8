using UnityEngine;

/// <summary>
/// An alien enemy: walks toward the player's Status and, in reach, lowers its Hp by Damage every
/// AttackDelay seconds. Bullets lower HP; at 0 the enemy scores once and is destroyed.
/// </summary>
[System.Serializable]
public class DamageManager : MonoBehaviour
{
	public int HP = 100;
	public float Speed = 3;
	public int Damage = 10;
	public float AttackRange = 2;
	public float AttackDelay = 2;
	private Status player;
	private float timer;
	
	public void Start ()
	{
		player = (Status)FindObjectOfType(typeof(Status));
	}
	
	public void Update ()
	{
		Vector3 dir = player.transform.position - transform.position;
		if (dir.magnitude <= AttackRange)
		{
			// The first hit lands on the first frame in reach, then every AttackDelay seconds.
			timer -= Time.deltaTime;
			if (timer < 0 && player.Hp > 0)
			{
				timer = AttackDelay;
				player.Hp -= Damage;
			}
		}
		else
		{
			transform.position += dir.normalized * Speed * Time.deltaTime;
		}
	}
	
	public void ApplyDamage (int damage, Vector3 velosity)
	{
		// A dead enemy takes no more hits, so it scores only once.
		if (HP <= 0)
			return;
		HP -= damage;
		if (HP <= 0)
		{
			if (FindObjectOfType(typeof(AlientGameJs)))
				((AlientGameJs)FindObjectOfType(typeof(AlientGameJs))).AddScore(100);
			Destroy(gameObject);
		}
	}
}
