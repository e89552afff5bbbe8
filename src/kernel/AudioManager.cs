using UnityEngine;

namespace kernel
{
    /// <summary>
    /// Two sound effect channels, A and B, on one object made at first use (and made again if a scene
    /// unload took it). Clips are loaded by name from Resources/Sound/.
    /// </summary>
    public class AudioManager
    {
        private static AudioSource effectA;
        private static AudioSource effectB;

        private static AudioSource AudioSource_AudioEffectA
        {
            get
            {
                Create();
                return effectA;
            }
        }

        public static AudioSource AudioSource_AudioEffectB
        {
            get
            {
                Create();
                return effectB;
            }
        }

        private static void Create()
        {
            if (effectB == null)
            {
                GameObject go = new GameObject(typeof(AudioManager).Name);
                effectA = go.AddComponent<AudioSource>();
                effectB = go.AddComponent<AudioSource>();
            }
        }

        public static void PlayAudioEffectA(string name)
        {
            Play(AudioSource_AudioEffectA, name);
        }

        public static void PlayAudioEffectB(string name)
        {
            Play(AudioSource_AudioEffectB, name);
        }

        public static void SetAudioEffectVolumns(float volume)
        {
            AudioSource_AudioEffectA.volume = volume;
            AudioSource_AudioEffectB.volume = volume;
        }

        private static void Play(AudioSource source, string name)
        {
            source.clip = Resources.Load<AudioClip>("Sound/" + name);
            source.Play();
        }
    }
}
