// Stand-in for UnityEngine.UI's Graphic, Text and Image (Unity can't be had here): nothing is drawn, they keep what they are told.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : Behaviour
	{
		public Color color = Color.white;
		float fromAlpha, toAlpha, fadeTime, fadeDuration;
		bool fading, unscaled;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// Fades the colour's alpha as Unity's tween does: linearly over the duration, at once when
		// the duration is not positive or the object is inactive.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fading = false;
			if (color.a == alpha)
				return;
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				color.a = alpha;
				return;
			}
			fromAlpha = color.a;
			toAlpha = alpha;
			fadeTime = 0f;
			fadeDuration = duration;
			unscaled = ignoreTimeScale;
			fading = true;
		}

		internal override void InternalUpdate()
		{
			if (!fading)
				return;
			fadeTime += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			color.a = Mathf.Lerp(fromAlpha, toAlpha, fadeTime / fadeDuration);
			fading = fadeTime < fadeDuration;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
