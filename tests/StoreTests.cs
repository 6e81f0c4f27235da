/*
 * Buys coins, stars and offers through the game's dialog, and when paid, sends IAPPurchasing the
 * purchase the store would send. The product is found by the store ID of the shop row or of the
 * current promotion. An unpaid buy is expected to grant nothing. A paid buy grants its amount,
 * shows it with a thousands separator and saves it to disk.
 */
using Pine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	// Opens the dialog as the game does, clicks Yes and, once the store is asked, pays as the store would if paid.
	static void Buy(Dialog.TypeDialog type, object row, bool paid)
	{
		Dialog dialog = HudController.Instance._dialog;
		dialog.InitDialog(type, "Shop", "Buy?", null, row);
		// Forty frames let the dialog finish opening before Yes is pressed.
		EngineLoop.Run(40);
		dialog.OnButtonYes();
		TestGame.Run(() => !LoadingMini.Instance._isLoading);
		if (paid)
		{
			// For promotions the ID comes from HudController._typePromo; otherwise from the IAP
			// row index.
			string id = type == Dialog.TypeDialog.Promotion
				? PromotionConfig.Instance._promotionDetail[(int)HudController.Instance._typePromo]._storeID
				: GameDesign.Instance._FileSkyDance_Shop._SheetIAP._propertyDetail[(int)row].Store_ID;
			IAPPurchasing._this.ProcessPurchase(new PurchaseEventArgs(IAPPurchasing._this._storeController.products.WithID(id)));
		}
		// The dialog and the mini loader are expected to close whether or not the buy was paid.
		TestGame.Run(() => !dialog.gameObject.activeSelf && !LoadingMini.Instance.gameObject.activeSelf);
		EngineLoop.Run(5);
	}

	[Fact]
	public void BuyingCoinsOrStarsGrantsTheRowOnlyWhenPaid()
	{
		TestGame.Start();
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;

		Buy(Dialog.TypeDialog.Buy_More_Coin, 1, false);
		Assert.Equal(0, data.currentCoin);

		Buy(Dialog.TypeDialog.Buy_More_Coin, 1, true);
		Buy(Dialog.TypeDialog.Buy_More_Star, 2, true);
		// Coins start at 0, so coin row 1 grants 30000 and star row 2 grants 50.
		Assert.Equal(30000, data.currentCoin);
		Assert.Equal(50, data._star);
		Assert.Equal("30,000", MainTopHud.Instance._strCoin.text);
		// The save is read back from the file, so these asserts show the grant was saved.
		SaveGame.DataSaveDetail saved = TestGame.OnDisk();
		Assert.Equal(30000, saved.currentCoin);
		Assert.Equal(50, saved._star);
	}

	[Fact]
	public void BuyingAnOfferGrantsItOnlyWhenPaid()
	{
		TestGame.Start();
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		HudController.Instance._typePromo = PromotionConfig.Promotion.Remove_Ads;

		Buy(Dialog.TypeDialog.Promotion, null, false);
		Assert.False(data.isPremium);
		Assert.NotEqual(SaveGame.RetensionFlow.Status.BOUGHT, data._retentionFlow._state);

		Buy(Dialog.TypeDialog.Promotion, null, true);
		Assert.True(data.isPremium);
		Assert.Equal(SaveGame.RetensionFlow.Status.BOUGHT, data._retentionFlow._state);

		// Coin_Pack comes after Remove_Ads, which gave no coins, so coins go from 0 to 12000.
		HudController.Instance._typePromo = PromotionConfig.Promotion.Coin_Pack;
		Buy(Dialog.TypeDialog.Promotion, null, true);
		Assert.Equal(12000, data.currentCoin);
		Assert.Equal("12,000", MainTopHud.Instance._strCoin.text);
	}
}
