// Stands in for UnityEngine.UI: Graphic/MaskableGraphic/Image, Selectable/Button/Toggle/ToggleGroup/Slider,
// ScrollRect and LayoutElement; also UnityEngine's Canvas and CanvasGroup. Values are kept and change events
// fire as the engine fires them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform ?? GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        // As the engine: interactable and every CanvasGroup above allows it.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            // Every enabled CanvasGroup up to the root counts here. Unity stops climbing at a
            // group set to ignore its parent groups, a setting this stub's CanvasGroup does not
            // have.
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // No mouse button is checked here, while Unity's Button reacts only to a left-button
            // click.
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        private ToggleGroup _group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn { get => _isOn; set => Set(value); }

        public ToggleGroup group
        {
            get => _group;
            set
            {
                if (_group != null) _group.toggles.Remove(this);
                _group = value;
                if (_group == null) return;
                _group.toggles.Add(this);
                if (_isOn && IsActive()) _group.NotifyToggleOn(this);
            }
        }

        private void Set(bool value)
        {
            if (_isOn == value) return;
            _isOn = value;
            // The group here acts as if switching off were never allowed. Turning off its only lit
            // toggle sets that toggle back on and reports true, as Unity does only when
            // allowSwitchOff is false.
            if (_group != null && _group.IsActive() && IsActive()
                && (_isOn || !_group.AnyTogglesOn()))
            {
                _isOn = true;
                _group.NotifyToggleOn(this);
            }
            onValueChanged.Invoke(_isOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal bool AnyTogglesOn() => toggles.Exists(t => t != null && t.isOn);

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (var t in toggles.ToArray())
                if (t != on && t != null) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        private float _min, _max = 1f, _value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get => _min; set { if (_min == value) return; _min = value; Set(_value); } }
        public float maxValue { get => _max; set { if (_max == value) return; _max = value; Set(_value); } }
        public float value { get => _value; set => Set(value); }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, _min, _max);
            if (_value == v) return;
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour { }

    public class LayoutElement : UIBehaviour
    {
        public virtual bool ignoreLayout { get; set; }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
    }
}
