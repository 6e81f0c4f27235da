/*
 * Runs the character shop tabs and the avatar row frame by frame. InitIn hides all four tabs, and
 * InitShop opens Dancer with its 3D model. A tab click slides the old and new tabs past each
 * other, with the tab earlier in the list on the left, and fades between them. Clicking the open
 * tab changes nothing. Switching back mid-slide settles on the last choice. The second test checks
 * avatar order, the lock and grayscale state, and scaling by distance from the screen centre.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTabTests
{
	[Fact]
	public void ShopTabsSlideInTheirOrderAndLoad()
	{
		TestGame.Start();
		HudCharacterShop shop = HudCharacterShop.Instance;
		RectTransform dancer = (RectTransform)shop._tagDancer.transform, boost = (RectTransform)shop._tagBoost.transform;
		shop.InitIn();
		Assert.All(new Component[] { shop._tagWorld, shop._tagDancer, shop._tagFelix, shop._tagBoost }, t => Assert.False(t.gameObject.activeSelf));
		shop.InitShop(HudCharacterShop.Tag.Dancer);
		Assert.True(dancer.gameObject.activeSelf);
		Assert.Equal("Model0(Clone)", HudCharacter3dModel._this._model.name);

		// The level is set before the click, so when the Boost tab loads, upgrade row 2 shows "3".
		SaveGame._this.dataSaveDetail._listPowerUp[2]._level = 3;
		shop.OnClickButtonBoots();
		// The open tab gets font size 28 and the others 24. Boost is last in _listTag.
		Assert.Equal(new[] { 24, 24, 24, 28 }, shop._listTag.Select(t => t._txt.fontSize));
		EngineLoop.Run(20);
		Assert.True(dancer.anchoredPosition.x < 0 && boost.anchoredPosition.x > 0);
		Assert.Equal("3", shop._tagBoost._listUpgrade[2]._strLevel.text);
		TestGame.Run(() => !dancer.gameObject.activeSelf && boost.anchoredPosition.x == 0);
		Assert.Equal((1f, 0f), (boost.GetComponent<CanvasGroup>().alpha, dancer.GetComponent<CanvasGroup>().alpha));

		shop.OnClickButtonDancer();
		EngineLoop.Run(20);
		Assert.True(dancer.anchoredPosition.x < 0 && boost.anchoredPosition.x > 0);
		TestGame.Run(() => !boost.gameObject.activeSelf && dancer.anchoredPosition.x == 0);

		// Dancer is already open, so after 60 frames nothing has moved and boost stays parked at x
		// 300.
		shop.OnClickButtonDancer();
		EngineLoop.Run(60);
		Assert.True(dancer.gameObject.activeSelf);
		Assert.Equal((0f, 300f), (dancer.anchoredPosition.x, boost.anchoredPosition.x));

		// Switching back after 5 frames interrupts the slide. After 70 frames Dancer is fully
		// shown and boost is off.
		shop.OnClickButtonBoots();
		EngineLoop.Run(5);
		shop.OnClickButtonDancer();
		EngineLoop.Run(70);
		Assert.True(dancer.gameObject.activeSelf && !boost.gameObject.activeSelf);
		Assert.Equal((0f, 1f), (dancer.anchoredPosition.x, dancer.GetComponent<CanvasGroup>().alpha));
	}

	[Fact]
	public void AvatarRowListsCentresAndScalesTheCharacters()
	{
		TestGame.Start();
		// One design row and one save row are changed before InitListAvatar reads them. The lock
		// and material asserts below depend on both.
		GameDesign.Instance._FileSkyDance_Character._SheetCharacter._propertyDetail[1].type = 0;
		SaveGame._this.dataSaveDetail.listCharacterShop[2].state = 1;
		HudAvatarCharacter row = HudAvatarCharacter.Instance;
		row.InitListAvatar();
		Assert.Equal(new[] { "Dancer", "Ninja", "Robot", "Felix" }, row._listAvatar.Select(a => a.gameObject.name));
		Assert.Equal("Avatar_2_0", row._listAvatar[1]._img.sprite.name);
		EngineLoop.Step();

		float chosenX = 0;
		// The Tick handler reads the chosen avatar's position during the next step, after layout,
		// and it is expected at the screen centre.
		row.ChangeAvatarCharacterChoosing(1, 2, true);
		EngineLoop.Tick += () => chosenX = row._listAvatar[2].transform.position.x;
		EngineLoop.Step();
		Assert.Equal(Screen.width / 2f, chosenX, 3);
		Assert.Equal("Avatar_1_2", row._listAvatar[2]._img.sprite.name);
		Assert.Equal(new[] { false, false, true, true }, row._listAvatar.Select(a => a._lock.gameObject.activeSelf));
		// Locked avatars are expected to use the grayscale material; unlocked ones have none.
		Assert.Equal(new[] { null, null, row._grayScale, row._grayScale }, row._listAvatar.Select(a => a._img.material));

		EngineLoop.Run(10);
		Assert.All(row._listAvatar.Take(2), a => Assert.Equal((0.7f, 45f), (a.transform.localScale.x, a._layoutElement.preferredWidth)));
		Vector3[] corners = new Vector3[4];
		row._listAvatar[2]._rectTransform.GetWorldCorners(corners);
		// The scale is 0.7 + 0.3·near and the width is 45 + 10·near, where near = (60 − distance
		// of the left corner from the centre)/60. At 30 px, near is 0.5, so the scale is 0.85 and
		// the width 50. Far avatars stay at 0.7 and 45.
		float near = (60 - Mathf.Abs(Screen.width / 2f - corners[0].x)) / 60;
		Assert.Equal(0.7f + 0.3f * near, row._listAvatar[2].transform.localScale.x, 3);
		Assert.Equal(45 + 10 * near, row._listAvatar[2]._layoutElement.preferredWidth, 3);
	}
}
