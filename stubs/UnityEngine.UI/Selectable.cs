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
		public float minValue, maxValue = 1f;
		float current;

		public float value
		{
			get { return Mathf.Clamp(current, minValue, maxValue); }
			set { current = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class Toggle : Selectable
	{
		public bool isOn = true;
	}
}
