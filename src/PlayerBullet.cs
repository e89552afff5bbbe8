using UnityEngine;

/// <summary>
/// 玩家子弹: the wave defence player's Bullet prefab. It flies straight ahead from the gun; an enemy
/// it touches takes the player's Attack (EnemyControl.Damege) and the bullet is gone. A miss is gone
/// after LifeTime.
/// </summary>
public class PlayerBullet : MonoBehaviour {

    public float Speed = 40;    //速度
    public float LifeTime = 2;  //存在时间

	void Start () {
        Destroy(gameObject, LifeTime);
	}

	void Update () {
        transform.position += transform.forward * Speed * Time.deltaTime;
	}

    void OnTriggerEnter(Collider other)
    {
        EnemyControl enemy = other.GetComponent<EnemyControl>();
        if (enemy != null)
        {
            enemy.Damege(PlayerControl.instance.Attack);
            Destroy(gameObject);
        }
    }
}
