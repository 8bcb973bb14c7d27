// Stand-in for UnityEngine.UI's Selectable, Button, Slider and Toggle (Unity can't be had here): a click is the host calling onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
		Image targetImage;

		// The editor points a new control at the Image on its own object; the stand-in does that on first use.
		public Image image
		{
			get { return targetImage != null ? targetImage : targetImage = GetComponent<Image>(); }
			set { targetImage = value; }
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		float min, max = 1f, current;

		public float minValue
		{
			get { return min; }
			set { min = value; Set(current); }
		}

		public float maxValue
		{
			get { return max; }
			set { max = value; Set(current); }
		}

		public float value
		{
			get { return current; }
			set { Set(value); }
		}

		// As in Unity, a changed value raises onValueChanged, also when a new minimum or maximum clamps it.
		void Set(float v)
		{
			v = Mathf.Clamp(v, min, max);
			if (v == current)
				return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}
	}
}
