using UnityEngine;
using UnityEngine.U2D;

public class HudDancer : MonoBehaviour
{
	public static HudDancer Instance = null;

	public SpriteAtlas _atlasAvatar;
	public int _currentIndex;
	public int _skinChoose;
	public int _price;

	void Awake()
	{
		Instance = this;
	}

	public int GetIndexCharByShop()
	{
		return _currentIndex;
	}

	public Sprite SetSpriteAvatar(int indexChar, int skin)
	{
		return HudAvatarCharacter.SetSpriteAvatar(indexChar, skin, _atlasAvatar);
	}

	public void ReLoadCharacter(int indexChar, int skin)
	{
		_currentIndex = indexChar;
		_skinChoose = skin;
		HudCharacter3dModel._this.InitModel(indexChar);
	}
}
