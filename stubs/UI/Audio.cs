// Stands in for UnityEngine.Audio (AudioMixer, AudioMixerGroup) and UnityEngine's AudioSource, AudioClip and
// AudioListener. Nothing is heard: they keep what is set on them and what was played last.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        // Host-only: the clip last started by Play or PlayOneShot, and the volume scale of the last one-shot.
        [field: NonSerialized] public AudioClip LastPlayedClip { get; private set; }
        [field: NonSerialized] public float LastOneShotVolumeScale { get; private set; }

        public void Play() => LastPlayedClip = clip;

        // Play On Awake (the engine's default): a source that wakes with a clip starts playing it.
        void OnEnable() { if (clip != null) Play(); }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            LastPlayedClip = clip;
            LastOneShotVolumeScale = volumeScale;
        }
    }

    public class AudioListener : Behaviour { }
}
