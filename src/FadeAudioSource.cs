/*
 * Coroutine that moves an AudioSource's volume linearly to a target over a given time, one step
 * per frame.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public static class FadeAudioSource
    {
        public static IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume)
        {
            var currentTime = 0f;
            var start       = audioSource.volume;
     
            while(currentTime < duration)
            {
                currentTime += Time.deltaTime;
                // On the last frame currentTime / duration can go past 1; Lerp clamps it, so the
                // volume ends exactly at targetVolume.
                audioSource.volume =  Mathf.Lerp(start, targetVolume, currentTime / duration);
                yield return null;
            }
        }
    }
}
