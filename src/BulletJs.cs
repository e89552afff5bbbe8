/*
 * Moves a bullet's hit test along with it. On Start and every frame it casts a ray of Raylength
 * along its forward. On the first hit against another object it spawns a tag-matched effect, sends
 * Damage to any DamageManager and pushes the hit rigidbody, then destroys itself; otherwise it
 * dies after LifeTime seconds.
 */
using UnityEngine;

[System.Serializable]
public class BulletJs : MonoBehaviour
{
	public GameObject[] ParticleHit;
	public string[] HitTagLists;
	public int LifeTime;
	public int Raylength;
	public int Damage;
	public int ForceHit;
	
	public BulletJs ()
	{
		LifeTime = 3;
		Raylength = 100;
		this.Damage = 100;
		ForceHit = 1000;
	}
	
	public virtual void HitTarget (Collider collision)
	{
		if (collision.gameObject.GetComponent(typeof(DamageManager))) ((DamageManager)collision.gameObject.GetComponent(typeof(DamageManager))).ApplyDamage(this.Damage,transform.forward * 50);
	}
	
	public virtual void Start ()
	{
		RayShoot();
		Destroy(gameObject, LifeTime);
	}
	
	public virtual void Update ()
	{
		RayShoot();
		// Turning forward to match the velocity keeps the next ray on the flight path.
		if(GetComponent<Rigidbody>()) transform.forward = Vector3.Normalize(GetComponent<Rigidbody>().velocity);
	}
	
	public virtual void ParticleHitted (RaycastHit hit)
	{
		// The effect spawns only when both arrays have the same non-zero length and the hit's tag
		// is listed: the n-th listed tag spawns the n-th effect.
		int index = System.Array.IndexOf(HitTagLists, hit.collider.tag);
		if (ParticleHit.Length > 0 && HitTagLists.Length == ParticleHit.Length && index >= 0)
		{
			GameObject instance = Instantiate(ParticleHit[index], hit.point, Quaternion.identity);
			instance.transform.forward = hit.normal;
			Destroy(instance, 1);
		}
	}
	
	public virtual void RayShoot ()
	{
		RaycastHit hit;
		hit = new RaycastHit();
		if (Physics.Raycast(transform.position, transform.forward, out hit, Raylength))
		{
			if (hit.collider)
			{
				if (hit.collider.gameObject != gameObject)
				{
					ParticleHitted(hit);
					HitTarget(hit.collider);
				// The force is ForceHit plus the bullet's own speed, applied at the hit point; for
				// example, 1000 plus a speed of 20 gives 1020 along forward.
				if (hit.rigidbody) hit.rigidbody.AddForceAtPosition((ForceHit + (GetComponent<Rigidbody>() ? GetComponent<Rigidbody>().velocity.magnitude : 0)) * transform.forward, hit.point);
				}
				// Any hit ends the bullet, even one on its own collider, which skips the effect
				// and damage.
				Destroy(gameObject);
			}
		}
	}
}
