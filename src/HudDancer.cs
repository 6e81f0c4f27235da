/*
 * Holds the character shop's selection. ReLoadCharacter records the chosen character and skin,
 * sets its price, and refreshes the 3D model and the avatar row, building that row the first time
 * it is needed.
 */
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
		GameDesign.FileSkyDance_Character.SheetCharacter.PropertyDetail character = GameDesign.Instance._FileSkyDance_Character._SheetCharacter._propertyDetail[indexChar];
		// Skin 0 is priced in coins, any other skin in stars.
		_price = skin == 0 ? character.coin_price : character.star_price;
		HudCharacter3dModel._this.InitModel(indexChar);
		// The avatar list is filled only once; first tells the row that it was just built.
		bool first = HudAvatarCharacter.Instance._listAvatar.Count == 0;
		if (first)
			HudAvatarCharacter.Instance.InitListAvatar();
		HudAvatarCharacter.Instance.ChangeAvatarCharacterChoosing(indexChar, skin, first);
	}
}
