/*
 * Switches the player's sound zone when a Player-tagged collider enters or leaves this trigger.
 * The zone is recorded on GameManager, and the music and outside audio fade over 3 seconds. On
 * entry they fade to their IN volumes, and on exit back to their OUT volumes.
 */
using UnityEngine;

namespace Game
{
    public class SoundZoneHook : MonoBehaviour
    {
        public SoundZone SoundZone;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player")) return;
            GameManager.Instance.PlayerSoundZone = SoundZone;
            // Both fades run as coroutines on this component, so they stop if this GameObject is
            // deactivated or destroyed.
            StartCoroutine(
                FadeAudioSource.StartFade(AudioController.Instance.MusicAudioSource, 3f, AudioController.Instance.MusicSettngs.VolumeIN));
            StartCoroutine(FadeAudioSource.StartFade(AudioController.Instance.OutsideAudioSource, 3f,
                AudioController.Instance.OutsideSettings.VolumeIN));
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player")) return;
            GameManager.Instance.PlayerSoundZone = SoundZone.Outside;
            StartCoroutine(
                FadeAudioSource.StartFade(AudioController.Instance.MusicAudioSource, 3f, AudioController.Instance.MusicSettngs.VolumeOUT));
            StartCoroutine(FadeAudioSource.StartFade(AudioController.Instance.OutsideAudioSource, 3f,
                AudioController.Instance.OutsideSettings.VolumeOUT));
        }
    }
}
