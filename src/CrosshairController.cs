/*
 * Drives the crosshair image and a child progress fill image. Activation and deactivation tween
 * scale and alpha over half a second, and a flag keeps repeated calls each frame from starting new
 * tweens. Setting StartProgressLoader makes Update run StartTimer every frame, which drains the
 * fill from full to empty over TimeToWait seconds. On reaching zero it invokes OnProgressCompleted
 * and resets, while ProgressInterrupt drops every subscriber and resets the timer.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class CrosshairController : MonoBehaviour
    {
        public static CrosshairController Instance;
        
        public float TimeToWait = 1f;

        private Image _crosshairImage;
        private Image _crosshairProgressImage;

        private float _duration = 0.50f;
        /// <summary>
        /// Alpha 0.1 matches the fade target used in CrosshairDeactivate.
        /// </summary>
        private Color _normalColor = new Color(1f, 1f, 1f, 0.1f);
        
        private Vector3 _normalScale = new Vector3(1, 1, 1);
        private Vector3 _activeScale = new Vector3(2, 2, 2);
        
        [HideInInspector] public bool StartProgressLoader;
        private float _timeLeft;

        private bool _active;

        public Action OnProgressCompleted;

        private void Awake()
        {
            Instance = this;
            
            _crosshairImage = gameObject.GetComponent<Image>();
            // Expects the first child to carry the progress Image.
            _crosshairProgressImage = transform.GetChild(0).GetComponent<Image>();

            _crosshairImage.color = _normalColor;
            _crosshairImage.transform.localScale = _normalScale;
            _timeLeft = TimeToWait;
        }

        private void Update()
        {
            if (StartProgressLoader)
                StartTimer();
        }

        public void CrosshairActive()
        {
            if(_active)
                return;

            _crosshairImage.transform.DOScale(_activeScale, _duration);
            _crosshairImage.DOFade(1f, _duration);

            _active = true;
        }

        public void CrosshairDeactivate()
        {
            if(!_active)
                return;

            _crosshairImage.transform.DOScale(_normalScale, _duration);
            _crosshairImage.DOFade(0.1f, _duration);
            
            _active = false;
        }

        public void ProgressInterrupt()
        {
            // Clears all handlers, not just one, so a pending completion never fires after the
            // interruption.
            OnProgressCompleted = null;
            StopTimer();
        }

        public void StartTimer()
        {
            _crosshairProgressImage.enabled = true;
            
            if (_timeLeft > 0)
            {
                _timeLeft -= Time.deltaTime;
                // Fill is the remaining fraction: with TimeToWait 1 and a 0.02 second frame, 1
                // becomes 0.98.
                _crosshairProgressImage.fillAmount = (_timeLeft / TimeToWait);
            }
            
            // Checked separately from the decrement so the frame that crosses zero completes at
            // once.
            if (_timeLeft <= 0)
            {
                OnProgressCompleted?.Invoke();
                StopTimer();
            }
        }

        private void StopTimer()
        {
            _crosshairProgressImage.enabled = false;
            _crosshairProgressImage.fillAmount = TimeToWait;
            StartProgressLoader = false;
            _timeLeft = TimeToWait;
        }
    }
}
