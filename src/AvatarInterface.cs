/*
 * Holds one avatar cell's index, images and layout references.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarInterface : MonoBehaviour
{
	public int _index;
	public Image _img;
	public Image _lock;
	public RectTransform _rectTransform;
	public LayoutElement _layoutElement;
}
