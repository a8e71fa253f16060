/*
 * Singleton that plays sound effects by key and starts background music from a randomly chosen
 * clip. Other scripts reach it through Instance, which Awake sets, and pass in their own
 * AudioSource plus a key that is matched against the entries of AudioData.
 */
using Game.Data;
using UnityEngine;
using UnityEngine.Audio;
using Random = UnityEngine.Random;
using AudioType = Game.Data.AudioType;

namespace Game
{
    public class AudioController : MonoBehaviour
    {
        #region Props

        public static AudioController Instance;
        
        public AudioData AudioData;
        
        public AudioSource PlayerSFX;
        public AudioSource MusicAudioSource;
        public AudioSource OutsideAudioSource;
       
        public AudioSourceSettings MusicSettngs;
        public AudioSourceSettings OutsideSettings;

        public AudioClip[] MusicClips;
        
        #endregion
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            PlayMusic();
        }

        #region Functions

        /// <summary>
        /// Scans the whole list, so when several entries share a key the last one wins, and with no
        /// match a freshly constructed AudioType is played. Every effect plays at half volume.
        /// installAudioMixer decides whether the source's mixer group is first replaced with the
        /// entry's group.
        /// </summary>
        public void PlayAudioOneShot(AudioSource audioSource, string key, bool installAudioMixer = true)
        {
            AudioType audioType = new AudioType();
            foreach (var buffAudioType in AudioData.AudioDataList)
            {
                if (key == buffAudioType.ClipKey)
                {
                    audioType = buffAudioType;
                }
            }

            if (installAudioMixer)
            {
                audioSource.outputAudioMixerGroup = audioType.AudioMixerGroup;
                audioSource.PlayOneShot(audioType.AudioClip, 0.5f);
            }
            else
            {
                audioSource.PlayOneShot(audioType.AudioClip, 0.5f);
            }
        }

        #region Music
        
        private void PlayMusic()
        {
            // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1
            // can be picked.
            MusicAudioSource.clip = MusicClips[Random.Range(0, MusicClips.Length)];
            MusicAudioSource.Play();
            
            Invoke("PlayMusic", MusicAudioSource.clip.length + 0.5f);
        }
        
        #endregion

        #endregion
    }
}
