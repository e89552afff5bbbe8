/*
 * Per-enemy state machine run from Update. A caller picks a behaviour through one of the
 * parameterised SwitchTo methods: circling a centre, wandering to random points in a box, or an
 * attack run to a point near a target. That call stores the behaviour's parameters and clears
 * needInit; until then Update does nothing. The parameterless variants only resume a behaviour set
 * up earlier and fall back to NONE otherwise. Bullet-tagged triggers lower HP and resize a health
 * bar, and a hit at zero HP raises OnDead and deactivates the enemy. Attacks use the muzzles and
 * bullet pools that Enemy.InitWeapen prepared.
 */
using System;
using UnityEngine;

namespace BelmeDor {
    public class EnemyAI : MonoBehaviour
    {
        public AIState state;
        Enemy me;
        /// <summary>
        /// Countdown in seconds. Each successful switch adds SwitchGap, and Update subtracts the
        /// frame time after running the current state.
        /// </summary>
        public float SwitchGapCount;
        public float SwitchGap = 15;
        /// <summary>
        /// Cleared only by the SwitchTo methods; Update returns early while it is true.
        /// </summary>
        bool needInit = true;

        public event Action<GameObject> OnHitted;
        public event Action<GameObject> OnDead;
        
        /// <summary>
        /// Called by the Enemy constructors right after AddComponent. Handlers are added with +=,
        /// so calling Init again subscribes them a second time.
        /// </summary>
        public void Init(Enemy me, Action<GameObject> onHitted = null, Action<GameObject> onDead = null)
        {
            this.me = me;
            if (onHitted != null)
            {
                OnHitted += onHitted;
            }
            if (onDead != null)
            {
                OnDead += onDead;
            }
        }

        /// <summary>
        /// Raises OnDead, stops the state machine and only deactivates the GameObject, which can be
        /// shown again later.
        /// </summary>
        public void Destroy()
        {
            if (OnDead != null)
            {
                OnDead(me.Go);
            }
            state = AIState.NONE;
            me.Go.SetActive(false);
        }

        Vector3 mr_targetPos = Vector3.zero;
        Vector3 mr_certern = Vector3.zero;
        void Update()
        {

            if (me == null || needInit)
                return;
            switch (state)
            {
                case AIState.NONE:
                    break;
                case AIState.MOVEAROUND:
                    aiMoveAround();
                    break;
                case AIState.MOVERANDOWM:
                    aiMoveRandom();
                    break;
                case AIState.ATTACK:
                    aiAttack();
                    break;
            }
            SwitchGapCount -= Time.deltaTime;
        }

        /// <summary>
        /// OnHitted fires on every bullet contact, even at zero HP. HP drops by one only while it
        /// is positive, and the contact that arrives at HP 0 calls Destroy, so with HP 5 the sixth
        /// hit kills. The bar is HP/MAXhp*500 wide and 20 high, computed in float to avoid integer
        /// division: after the first hit 4/5*500 = 400. If the Progress child path is missing, the
        /// bar is left unchanged.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == Tags.Bullet.ToString())
            {
                if (OnHitted != null)
                {
                    OnHitted(me.Go);
                }
                if (me.HP > 0)
                {
                    me.HP--;

                    float f_Hp = me.HP;
                    float f_HpMax = me.MAXhp;
                    float rate = f_Hp / f_HpMax * 500f;
                    var progress = me.transform.Find("Blood/FightRoleUIPanel/Blood/Progress");
                    if (progress != null)
                    {
                        Debug.LogError("rate" + rate);
                        Debug.LogError("(hp / hpmax)" + f_Hp / f_HpMax);
                        progress.GetComponent<RectTransform>().sizeDelta = new Vector2(rate, 20f);
                    }
                }
                else
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// Goes to the parameterless variants, which resume only behaviours whose parameters were
        /// stored before.
        /// </summary>
        public void SwitchAISate(AIState newState)
        {
            switch (newState)
            {
                case AIState.NONE:
                    SwitchToNone();
                    break;
                case AIState.MOVEAROUND:
                    SwitchToMoveAround();
                    break;
                case AIState.MOVERANDOWM:
                    SwitchToMoveRandom();
                    break;
                case AIState.ATTACK:
                    SwitchToAttack();
                    break;
            }
        }

        public void SwitchToNone()
        {
            state = AIState.NONE;
        }
        bool ma_inited;
        Vector3 ma_certernPos;
        bool ma_isClockWise;
        float ma_radius;

        /// <summary>
        /// If the enemy is more than one unit inside the stored radius, it first heads for a random
        /// point on the upper half of the sphere with that radius. With radius 10, a distance of 8
        /// is below 9 and triggers this. aiMoveAround walks there until it is within 3 units.
        /// </summary>
        public void SwitchToMoveAround()
        {
            if (!ma_inited)
            {
                SwitchToNone();
                return;
            }

            if ((me.transform.position - ma_certernPos).magnitude < ma_radius - 1)
            {
                ma_awayState = true;
                ma_awayTargetPos = RandomDirection(true) * ma_radius + ma_certernPos;
            }
            state = AIState.MOVEAROUND;
            SwitchGapCount += SwitchGap;
        }

        /// <summary>
        /// Horizontal tangent to the circle. Offset (3,0,4) gives tangentZ = -0.75 and forward
        /// (1,0,-0.75), whose dot with the offset is 0. With a zero z offset the tangent is along z.
        /// </summary>
        private Vector3 RatateFoward(bool isClockWise)
        {
            Vector3 moveOffset = me.transform.position - ma_certernPos;
            Vector3 moveOffsetXZ = new Vector3(moveOffset.x, 0, moveOffset.z);
            // When the z offset is 0, this division gives infinity or NaN, not an exception, and
            // the next line then picks the axis-aligned tangent.
            float tangentZ = -moveOffsetXZ.x * (moveOffset.z >= 0 ? 1 : -1) / moveOffsetXZ.z;
            Vector3 targetWorldForward = moveOffsetXZ.z == 0 ? new Vector3(0, 0, moveOffsetXZ.x >= 0 ? -1 : 1) : new Vector3(moveOffset.z >= 0 ? 1 : -1, 0, tangentZ);
            return targetWorldForward * (isClockWise ? 1 : -1);
        }
        Vector3 ma_awayTargetPos;
        bool ma_awayState;

        /// <summary>
        /// The radius is fixed at the current 3D distance from the centre, and the enemy turns to
        /// face along the circle at once. RotateAround about a vertical axis through the centre
        /// then keeps that distance.
        /// </summary>
        public void SwitchToMoveAround(Vector3 certernPos, bool isClockWise)
        {
            ma_certernPos = certernPos;
            ma_isClockWise = isClockWise;
            state = AIState.MOVEAROUND;
            SwitchGapCount += SwitchGap;
            ma_inited = true;
            ma_radius = (me.transform.position - ma_certernPos).magnitude;
            me.transform.forward = RatateFoward(ma_isClockWise);
            needInit = false;
        }

        /// <summary>
        /// While an away point is pending and more than 3 units off, walks toward it. Otherwise it
        /// clears the flag, eases toward the tangent and orbits. EnemyAI sits on Go, so transform
        /// here is the enemy's own.
        /// </summary>
        private void aiMoveAround()
        {
            Vector3 deltAwayPosOffset = me.transform.position - ma_awayTargetPos;
            if (ma_awayState && deltAwayPosOffset.magnitude > 3f)
            {
                move(ma_awayTargetPos);
            }
            else
            {
                if (ma_awayState)
                {
                    ma_awayState = false;
                }
                Quaternion ToRotation0 = Quaternion.LookRotation(RatateFoward(ma_isClockWise));
                transform.rotation = Quaternion.Lerp(me.transform.rotation, ToRotation0, Time.deltaTime * 3);
                Vector3 moveOffset = me.transform.position - ma_certernPos;
                me.Go.transform.RotateAround(ma_certernPos, Vector3.up, AngleSpeed(me.Speed, moveOffset.magnitude) * Time.deltaTime * (ma_isClockWise ? 1 : -1));
            }
        }

        /// <summary>
        /// Turns a share of 3 times deltaTime toward the target each frame and steps Speed units
        /// straight at it. The step is per frame, not per second: Speed 0.3 moves 0.3 units every
        /// frame.
        /// </summary>
        private void move(Vector3 targetPos)
        {
            Quaternion ToRotation = Quaternion.LookRotation(targetPos - me.transform.position);
            transform.rotation = Quaternion.Lerp(me.transform.rotation, ToRotation, Time.deltaTime * 3);
            Vector3 moveDir = (targetPos - transform.position).normalized;
            me.transform.position += moveDir * me.Speed;
        }

        /// <summary>
        /// Degrees per second for RotateAround: linear speed over radius gives radians, which are
        /// converted to degrees and multiplied by 80. Speed 0.3 at radius 10 gives 0.03 rad, or
        /// 1.72°, times 80, about 137.5°/s.
        /// </summary>
        float AngleSpeed(float lineSpeed, float radius)
        {
            float radian = lineSpeed / radius;
            float angle = radian * Mathf.Rad2Deg;
            return angle * 80f;
        }

        /// <summary>
        /// Resets the target to where the enemy stands, so the next Update is within 3 units and
        /// draws a fresh random point.
        /// </summary>
        public void SwitchToMoveRandom()
        {
            if (!mr_inited)
            {
                SwitchToNone();
                return;
            }
            Debug.Log("====atk switch====");
            state = AIState.MOVERANDOWM;
            SwitchGapCount += SwitchGap;
            mr_targetPos = me.transform.position;
            mr_inited = true;
            needInit = false;
        }
        float mr_size;
        /// <summary>
        /// Normalises a random point from the cube [-1,1]³, and banDown keeps y at or above zero. A
        /// near-zero draw normalises to the zero vector.
        /// </summary>
        Vector3 RandomDirection(bool banDown = false)
        {
            return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(banDown ? 0 : -1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
        }
        bool mr_banDown;
        bool mr_inited;
        /// <summary>
        /// Targets are drawn from a box of half-size size around certern. With banDown set, they
        /// are never below the centre's height.
        /// </summary>
        public void SwitchToMoveRandom(Vector3 certern, float size, bool banDown)
        {
            mr_certern = certern;
            mr_targetPos = me.transform.position;
            mr_size = size;
            mr_banDown = banDown;
            state = AIState.MOVERANDOWM;
            SwitchGapCount += SwitchGap;
            mr_inited = true;
            needInit = false;
        }

        /// <summary>
        /// Once within 3 units, it draws offsets until the offset is at least 15 long and the new
        /// target is farther away than a fresh integer from 10 to 49. The loop has no limit, so
        /// size must allow such points. An offset is at most size·√3 long, so size must exceed
        /// about 8.7.
        /// </summary>
        private void aiMoveRandom()
        {
            float dist = (mr_targetPos - me.transform.position).magnitude;
            if (dist > 3f)
            {
                move(mr_targetPos);
            }
            else
            {
                //重新随机一个范围内的目标点
                Vector3 deltaOffset = Vector3.zero;
                while (deltaOffset.magnitude < 15 || dist < UnityEngine.Random.Range(10, 50))
                {
                    deltaOffset = new Vector3(UnityEngine.Random.Range(-mr_size, mr_size), UnityEngine.Random.Range(mr_banDown ? 0 : -mr_size, mr_size), UnityEngine.Random.Range(-mr_size, mr_size));
                    mr_targetPos = mr_certern + deltaOffset;
                    dist = (mr_targetPos - me.transform.position).magnitude;
                }
            }
        }
        bool at_inited;

        /// <summary>
        /// Resumes with the target and attack point from the last parameterised call, and leaves
        /// oriState as it was.
        /// </summary>
        public void SwitchToAttack()
        {
            if (!at_inited)
            {
                SwitchToNone();
                return;
            }
            state = AIState.ATTACK;
            SwitchGapCount += SwitchGap;

            at_inited = true;
            needInit = false;
        }

        GameObject at_target;
        AIState oriState;
        Vector3 at_targetPos = Vector3.zero;
        /// <summary>
        /// Saves the current state to return to; if the enemy is already attacking, that saved
        /// state is ATTACK. It then picks a point on the upper half-sphere around the target at
        /// 30–100% of ShootDistance, so with 20 the point is 6 to 20 units away.
        /// </summary>
        public void SwitchToAttack(GameObject target, int attackTimes)
        {
            oriState = state;
            state = AIState.ATTACK;
            SwitchGapCount += SwitchGap;
            at_target = target;
            me.BulletIdx = 0;
            at_targetPos = at_target.transform.position + RandomDirection(true) * me.ShootDistance * UnityEngine.Random.Range(0.3f, 1f);

            at_inited = true;
            needInit = false;
        }

        /// <summary>
        /// Moves and fires in the same frame, and firing depends only on the target's live
        /// position.
        /// </summary>
        private void aiAttack()
        {
            aiAttackMove();
            attack();
        }

        private void aiAttackMove()
        {
            var dist = (at_targetPos - me.transform.position).magnitude;
            if (dist > 3f)
            {
                move(at_targetPos);
            }
            else
            {
                // Within 3 units of the attack point, it goes back through the parameterless
                // switch, which adds SwitchGap again.
                SwitchAISate(oriState);
            }
        }

        /// <summary>
        /// Reads at_target's transform every frame, so the target GameObject must still exist while
        /// attacking.
        /// </summary>
        private void attack()
        {
            float dist = (me.transform.position - at_target.transform.position).magnitude;
            if (dist < me.ShootDistance)
            {
                shoot();
            }
        }

        
        /// <summary>
        /// While positive, the cooldown only counts down. It is increased rather than reset, so an
        /// overshoot carries over: -0.01 plus ShootGap 0.3 gives 0.29.
        /// </summary>
        float m_CoolTime = 0;
        void shoot()
        {
            if (me.Bullet == null)
            {
                Debug.Log("Null Bullet，can`t shoot!!");
                return;
            }
            if (m_CoolTime > 0)
            {
                m_CoolTime -= Time.deltaTime;
                return;
            }
            // One bullet per muzzle, reusing the last inactive bullet in the list. Shoot activates
            // each bullet right away, so the next muzzle in the same volley cannot pick it.
            // Otherwise a new bullet is created under the pool transform and registered. Each
            // muzzle aims at the target plus a random unit offset, and the sound comes from an
            // AudioSource on Go.
            for (int i = 0; i < me.Muzzle.Length; i++)
            {
                GameObject bullet = null;
                for (int j = 0; j < me.BulletsInPool[me.BulletIdx].Count; j++)
                {
                    if (!me.BulletsInPool[me.BulletIdx][j].activeSelf)
                    {
                        bullet = me.BulletsInPool[me.BulletIdx][j];
                    }
                }
                if (bullet == null)
                {
                    bullet = Instantiate(me.Bullet[me.BulletIdx], me.BulletPool[me.BulletIdx]);
                    me.BulletsInPool[me.BulletIdx].Add(bullet);
                }
                me.Muzzle[i].transform.LookAt(at_target.transform.position + RandomDirection());
                bullet.GetComponent<Bullet>().Shoot(me.Muzzle[i], null);
                me.Go.GetComponent<AudioSource>().PlayOneShot(me.ShootSound[me.BulletIdx]);
            }
            m_CoolTime += me.ShootGap;
        }

        /// <summary>
        /// Destroy with an argument here is Object.Destroy, not the parameterless method above.
        /// Only the bullets of the current BulletIdx kind are destroyed.
        /// </summary>
        private void OnDestroy()
        {
            var list = new System.Collections.Generic.List<GameObject>();
            if (me.BulletsInPool.TryGetValue(me.BulletIdx, out list))
            {
                for (int i = 0; i < me.BulletsInPool[me.BulletIdx].Count; i++)
                {
                    Destroy(me.BulletsInPool[me.BulletIdx][i]);
                }
            }
        }
    }
}
