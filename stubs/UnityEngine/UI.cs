// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems.UIBehaviour):
// components that keep their values; nothing is drawn. A UI component gives its GameObject a RectTransform.
// HorizontalLayoutGroup is the layout pass: in its LateUpdate it lines its active children up from
// its left edge, each as wide as its LayoutElement's preferredWidth (else its own width).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public virtual Material material { get; set; }
		public RectTransform rectTransform => (RectTransform)transform;
		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;

		// The sprite's pixel size.
		public override void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class LayoutElement : EventSystems.UIBehaviour
	{
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	public class HorizontalLayoutGroup : EventSystems.UIBehaviour
	{
		public float spacing { get; set; }

		void LateUpdate()
		{
			float x = ((RectTransform)transform).rect.xMin;
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf || !(child is RectTransform r)) continue;
				LayoutElement e = r.GetComponent<LayoutElement>();
				float w = e != null && e.preferredWidth >= 0 ? e.preferredWidth : r.sizeDelta.x;
				r.sizeDelta = new Vector2(w, r.sizeDelta.y);
				r.anchoredPosition = new Vector2(x + w / 2, r.anchoredPosition.y);
				x += w + spacing;
			}
		}
	}
}
