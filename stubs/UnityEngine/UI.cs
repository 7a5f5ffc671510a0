// Stand-in of the Unity engine's UI part (UnityEngine.UI and UnityEngine.Events): Text, Image,
// Slider, Scrollbar, ScrollRect as holders of their values, with value-changed events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> lListeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { lListeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in lListeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		float fMinValue, fMaxValue = 1f, fValue;
		bool bWholeNumbers;
		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return fMinValue; } set { fMinValue = value; Set(fValue); } }
		public float maxValue { get { return fMaxValue; } set { fMaxValue = value; Set(fValue); } }
		public bool wholeNumbers { get { return bWholeNumbers; } set { bWholeNumbers = value; Set(fValue); } }
		public float value { get { return fValue; } set { Set(value); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(fMinValue, fMaxValue) ? 0f : Mathf.InverseLerp(fMinValue, fMaxValue, fValue); }
			set { this.value = Mathf.Lerp(fMinValue, fMaxValue, value); }
		}

		// Clamped to the range (and rounded for whole numbers); a change is announced.
		void Set(float fNew)
		{
			fNew = Mathf.Clamp(fNew, Mathf.Min(fMinValue, fMaxValue), Mathf.Max(fMinValue, fMaxValue));
			if (bWholeNumbers) fNew = Mathf.RoundToInt(fNew);
			if (fNew == fValue) return;
			fValue = fNew;
			onValueChanged.Invoke(fValue);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		float fValue, fSize = 0.2f;
		public ScrollEvent onValueChanged = new ScrollEvent();
		public float size { get { return fSize; } set { fSize = Mathf.Clamp01(value); } }
		public float value
		{
			get { return fValue; }
			set
			{
				float fNew = Mathf.Clamp01(value);
				if (fNew == fValue) return;
				fValue = fNew;
				onValueChanged.Invoke(fValue);
			}
		}
	}

	public class ScrollRect : Behaviour
	{
		public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

		public RectTransform content;
		Scrollbar scrollbar;
		// Moving the scrollbar scrolls the content, as Unity's ScrollRect listens to its scrollbar.
		public Scrollbar verticalScrollbar
		{
			get { return scrollbar; }
			set { scrollbar = value; if (scrollbar != null) scrollbar.onValueChanged.AddListener(fValue => verticalNormalizedPosition = fValue); }
		}
		public ScrollbarVisibility verticalScrollbarVisibility;
		float fVertical = 1f;

		// The vertical scrollbar follows the position, as Unity's ScrollRect keeps them together.
		public float verticalNormalizedPosition
		{
			get { return fVertical; }
			set
			{
				fVertical = Mathf.Clamp01(value);
				if (verticalScrollbar != null) verticalScrollbar.value = fVertical;
				// The content, taller than its viewport (its parent), moves up as the position goes down.
				RectTransform viewport = content != null ? content.parent as RectTransform : null;
				if (viewport != null && content.rect.height > viewport.rect.height)
					content.anchoredPosition = new Vector2(content.anchoredPosition.x, (content.rect.height - viewport.rect.height) * (1f - fVertical));
			}
		}
	}
}
