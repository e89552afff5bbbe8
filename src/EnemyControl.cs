/*
 * Drives one enemy. On Start it caches its components, finds the player by tag and the
 * PlayerControl on the object named GameControl, and sends its NavMeshAgent toward where the
 * player stands at that moment. Each frame it either faces the player or, within attack range,
 * strikes on a three-second timer. Damege lowers health and starts the death routine once, and
 * that routine may give the player a bonus before the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 敌人控件
/// </summary>
public class EnemyControl : MonoBehaviour {

    private NavMeshAgent mNavAgent;     // 导航系统
    private GameObject Player;
    private float Timer;        // 计时器
    private Animator _Aniamtor;     //动画
    public float Speed = 5;     // 速度
    public int Health = 100;
    public int Attack = 8;      // 攻击伤害
    private float AttackDistance = 2.5f;   // 攻击距离
    private bool IsDead;
    private PlayerControl mPlayerControl;
    private CapsuleCollider capCollider;
    public GameObject Effect;
    public AnimationClip[] Animations;

	//初始化 attack health
	public void Init(int attack , int health){
		Attack = attack;
		Health = health;
	}

    void Start () {
        capCollider = GetComponent<CapsuleCollider>();
        mNavAgent = GetComponent<NavMeshAgent>();
        _Aniamtor = GetComponent<Animator>();
        Player = GameObject.FindGameObjectWithTag("Player");
        mPlayerControl = GameObject.Find("GameControl").GetComponent<PlayerControl>();
        mNavAgent.speed = Speed;
        mNavAgent.SetDestination(Player.transform.position);
    }

    public void Damege(int attack)
    {
        Health = Health - attack;

        var obj = Instantiate(Effect, transform.position + new Vector3(0, 1f, 0), transform.rotation);
        Destroy(obj, 1);

        // IsDead stops further hits on a dying enemy from starting a second death routine.
        if (Health <= 0 && !IsDead)
        {
            IsDead = true;
            StartCoroutine(Dead());
        }
    }
    IEnumerator Dead()
    {
        mNavAgent.ResetPath();
        capCollider.enabled = false;
        // Range(0, 100) yields 0 to 99, so this grants attack about 20% of the time; the separate
        // bullet roll below passes for 71 to 99, about 29%.
        if (Random.Range(0, 100) < 20)
        {
            mPlayerControl.AddAttack();
            kernel.AudioManager.PlayAudioEffectB("加攻击力");
        }
        if (Random.Range(0, 100) > 70)
        {
            mPlayerControl.AddBullet();
            kernel.AudioManager.PlayAudioEffectB("加攻击力");
        }
        _Aniamtor.SetTrigger("Dead");
        // Waits as long as the third clip in Animations before removing the enemy.
        yield return new WaitForSeconds(Animations[2].length);

        Destroy(gameObject);
    }

    void Update () {
        if (IsDead)
            return;
        // 计算距离
        if (Vector3.Distance(Player.transform.position, transform.position)<= AttackDistance)
        {
            GetComponent<AudioSource>().Stop();
            Timer -= Time.deltaTime;
            // Timer starts at zero, so the first attack lands on the first frame in range; after
            // that there is one attack every three seconds while the player stays close.
            if(Timer < 0)
            {
                Timer = 3;
                _Aniamtor.SetTrigger("Attack");
                mPlayerControl.Damege(Attack);
            }
        }
        else
        {
            Vector3 dir = (Player.transform.position - transform.position).normalized;
            transform.rotation = Quaternion.LookRotation(dir);
        }
	}
}
