using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog content that can show a like or lock icon.
/// </summary>
public class DialogNormal : DialogInterface
{
	public Text _strText_1;
	public Image _icon;
	public Sprite _iconLock;
	public Sprite _iconLike;

	public void SetIcon(Dialog.TypeDialog type)
	{
		// LikeFB picks _iconLike; every other type gets _iconLock.
		_icon.sprite = type == Dialog.TypeDialog.LikeFB ? _iconLike : _iconLock;
	}
}
