/*
 * Starts offline with no save and checks that the save file, menu, store products and default map
 * are set up. It then writes coins and stars, saves, and starts again from the same data path to
 * see them shown.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void OfflineStartCreatesTheSaveThenLoadsIt()
	{
		Scene scene = TestGame.Start();

		Assert.Equal(100, LoadingControl.Instance._percent);
		Assert.True(File.Exists(SaveGame.GetPath()));
		Assert.True(HudController.Instance._mainMenu.activeSelf);
		Assert.Equal("0", MainTopHud.Instance._strCoin.text);
		Assert.True(Pine.Unity.IAPPurchasing._this._isInitialized);
		Assert.Equal(10, Pine.Unity.IAPPurchasing._this._storeController.products.all.Length);
		Assert.Equal(TextureManager.WorldMap.Mars_Map, TextureManager.Instance._useMap);
		Assert.NotNull(CrossPromotionPopup._this.mainImage.sprite);

		SaveGame._this.dataSaveDetail.currentCoin = 1234;
		SaveGame._this.dataSaveDetail._star = 7;
		SaveGame._this.DataSave();
		TestGame.Start(false, Application.persistentDataPath);

		// The coin count is shown with a thousands separator, so 1234 becomes 1,234.
		Assert.Equal("1,234", MainTopHud.Instance._strCoin.text);
		Assert.Equal("7", MainTopHud.Instance._strStar.text);
	}
}
