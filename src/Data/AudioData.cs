/*
 * Asset type holding a list of audio entries, each pairing a string key with a clip and the mixer
 * group it plays through; AudioSourceSettings holds a pair of volume values, one in and one out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Audio Data", menuName = "Game Data/Audio Data")]
    public class AudioData : ScriptableObject
    {
        public List<AudioType> AudioDataList = new List<AudioType>();
    }

    [Serializable]
    public class AudioType
    {
        public string ClipKey;
        public AudioClip AudioClip;
        public AudioMixerGroup AudioMixerGroup;
    }

    [Serializable]
    public class AudioSourceSettings
    {
        public float VolumeIN;
        public float VolumeOUT;
    }
}
