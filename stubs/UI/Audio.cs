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
        // The setter is host-only (the engine sets it when loading the mixer asset).
        public AudioMixer audioMixer { get; set; }
    }
}

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1f;
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _startedAt, _pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        // Host-only: the clip last started by Play or PlayOneShot, and the volume scale of the last one-shot.
        [field: NonSerialized] public AudioClip LastPlayedClip { get; private set; }
        [field: NonSerialized] public float LastOneShotVolumeScale { get; private set; }

        private float Elapsed => _playing ? (Time.realtimeSinceStartup - _startedAt) * Mathf.Abs(pitch) : _pausedAt;
        private bool Ended => !loop && clip != null && clip.length > 0f && Elapsed >= clip.length;

        public bool isPlaying => _playing && !Ended;

        public float time
        {
            get { float e = Elapsed; return clip == null || clip.length <= 0f ? 0f : loop ? e % clip.length : Mathf.Min(e, clip.length); }
            set { _pausedAt = Mathf.Max(0f, value); _startedAt = Time.realtimeSinceStartup - _pausedAt / Mathf.Max(Mathf.Abs(pitch), 1e-6f); }
        }

        public void Play()
        {
            LastPlayedClip = clip;
            _playing = true;
            _pausedAt = 0f;
            _startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() { _playing = false; _pausedAt = 0f; }

        public void Pause() { if (!_playing) return; _pausedAt = Elapsed; _playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            LastPlayedClip = clip;
            LastOneShotVolumeScale = volumeScale;
        }
    }

    public class AudioListener : Behaviour
    {
        static AudioListener() { Engine.Resetting += () => { volume = 1f; pause = false; }; }
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
