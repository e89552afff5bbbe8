/*
 * Plays one looping background track and short effects through AudioSources on this object.
 * PlayBacksound swaps the clip of the AudioSource already present, and on/off flags gate both
 * kinds. Each effect name gets its own added AudioSource, tracked in mEffectList with start time
 * and clip length, and Check, run every frame, destroys the sources whose clip has had time to
 * finish.
 */
using UnityEngine;
using System.Collections.Generic;


namespace BelmeDor
{
    public class SoundManager : Manager
    {
        /// <summary>
        /// Bookkeeping for one effect name: m_fStartTick and m_fKeepTime decide when Check frees
        /// m_AudioSourse.
        /// </summary>
        public class SSoundEffect
        {
            public float m_fStartTick;
            public float m_fKeepTime;
            public float m_fPlayTick;
            public AudioSource m_AudioSourse;

            public SSoundEffect()
            {
                m_fStartTick = 0;
                m_fKeepTime = 0;
                m_fPlayTick = 0;
                m_AudioSourse = null;
            }
        }

        public static SoundManager Instance { get { return AppFacade.Instance.GetManager<SoundManager>(ManagerName.Sound); } }

        //背景音乐
        private AudioSource mBackSound;

        //特效音乐
        private Dictionary<string, SSoundEffect> mEffectList;

        private Dictionary<string, int> mOnLoadList;

        private bool mPlayBg;
        private bool mPlayEffect;
        private string mBgName;
        private float mUpdataTime;

        //返回实例对象
        public SoundManager GetInstance()
        {
            return this.SoundManager;
        }


        //初始化管理器
        private void Start()
        {           
            // Needs an AudioSource on the same GameObject; it becomes the background player at
            // half volume.
            mBackSound = GetComponent<AudioSource>();
            mBackSound.volume = 0.5f;
            mEffectList = new Dictionary<string, SSoundEffect>();
            mOnLoadList = new Dictionary<string, int>();

            mPlayBg = true;
            mPlayEffect = true;
            mBgName = string.Empty;
            mUpdataTime = 0;

            //开场播放背景音乐
            Instance.PlayBacksound("Main", true);
            Instance.SetPlayBeiJing(true);
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="name"></param>
        public void PlayBacksound(string name, bool canPlay)
        {
            if (!canPlay)
                return;
            // With background music off the request is dropped and mBgName kept, so re-enabling
            // resumes the previous clip; a name equal to the current track does not restart it.
            if (!mPlayBg || name == mBgName)
                return;
            if (mBackSound.clip != null)
            {
                mBackSound.Stop();
                mBackSound.clip = null;
            }
            // A missing clip leaves nothing audible, yet mBgName still records the name.
            mBackSound.clip = Resources.Load<AudioClip>("Sound/"+name);
            mBackSound.loop = true;
            mBackSound.Play();

            mBgName = name;
        }
        /// <summary>
        /// 设置音效
        /// </summary>
        /// <param name="backSound"></param>
        /// <param name="effect"></param>
        public void SetPlay(bool backSound, bool effect)
        {
            mPlayBg = backSound;
            mPlayEffect = effect;
            if (!mPlayBg)
                mBackSound.Stop();
            else
                mBackSound.Play();
        }

        public void SetPlayBeiJing(bool backSound)
        {
            // Returns quietly when there is no AudioSource yet, e.g. before Start has run.
            if (!mBackSound)
                return;
            mPlayBg = backSound;
            if (!mPlayBg)
                mBackSound.Stop();
            else
                mBackSound.Play();
        }

        public void SetPlayEffect(bool effect)
        {
            mPlayEffect = effect;
        }

        /// <summary>
        /// 停止音乐播放音乐
        /// </summary>
        public void StopBacksound()
        {
            // Stops without clearing clip or mBgName, so PlayBacksound with the same name
            // afterwards returns early and only SetPlay or SetPlayBeiJing(true) starts it again.
            if (mBackSound != null && mBackSound.clip != null)
            {

                mBackSound.Stop();
                return;
            }
        }

        public void PlayEffect(string name)
        {
            if (!mPlayEffect)
                return;
            // One AudioSource per name: replaying an effect still tracked restarts it from the
            // beginning instead of layering a second copy.
            if (mEffectList.ContainsKey(name))
            {
                SSoundEffect _effect = mEffectList[name];
                _effect.m_AudioSourse.loop = false;
                _effect.m_AudioSourse.time = 0;
                // Check compares against realtimeSinceStartup, as for new entries.
                _effect.m_fStartTick = Time.realtimeSinceStartup;
                _effect.m_AudioSourse.Play();
                return;
            }
            // A name with no clip under Resources/Sound plays nothing and is not recorded.
            AudioClip _clip = Resources.Load<AudioClip>("Sound/"+name);
            if (_clip == null)
                return;
            AudioSource _source = gameObject.AddComponent<AudioSource>();
            if (_source == null)
                return;

            _source.clip = _clip;
            _source.loop = false;
            _source.time = 0;
            _source.volume = 1;
            _source.Play();

            SSoundEffect _effect_new = new SSoundEffect();
            _effect_new.m_AudioSourse = _source;
            _effect_new.m_fStartTick = Time.realtimeSinceStartup;
            _effect_new.m_fKeepTime = _clip.length;
            mEffectList[name] = _effect_new;
        }

        //每帧释放播放完的音效
        void Update()
        {
            Check();
        }

        public void Check()
        {
            mOnLoadList.Clear();

            // With more than 10 tracked effects this returns before any source is freed.
            if (mEffectList.Count > 10)
            {
                return;
            }
            mUpdataTime = Time.realtimeSinceStartup;

            List<string> _ToBeRemoved = new List<string>();

            foreach (var it in mEffectList)
            {
                // E.g. a 1.2 s clip started at 10.0 s is removed on the first frame at or after
                // 11.2 s.
                if (Time.realtimeSinceStartup - it.Value.m_fStartTick >= it.Value.m_fKeepTime)
                    _ToBeRemoved.Add(it.Key);

            }
            // Keys are collected first because the dictionary cannot be changed while it is
            // enumerated.
            for (int i = 0; i < _ToBeRemoved.Count; i++)
            {
                string removeKey = _ToBeRemoved[i];
                var _removeObject = mEffectList[removeKey];
                _removeObject.m_AudioSourse.Stop();
                // Destroys the component only; the next PlayEffect of that name loads the clip and
                // adds a fresh source.
                GameObject.Destroy(_removeObject.m_AudioSourse);
                mEffectList.Remove(removeKey);
            }

        }
    }
}
