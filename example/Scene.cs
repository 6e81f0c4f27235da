/*
 * Builds the scene in code. The constructor creates each game object and component under one root
 * and fills in the fields the game's components read, then activates the root. Node, Add,
 * RectNode, Text and Nodes are the building blocks. Build lays out the camera, managers,
 * character, sky and HUD in order, then passes the shop and dialog parts to BuildShop and
 * BuildDialog, which need the HudController made just before them. Objects created inactive stay
 * asleep after the root turns on until something activates them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The engine's part: builds the objects the game's scene holds, with the inspector references their
// code uses. Art is a blank placeholder. The root stays inactive while it is built, so every Awake runs
// on activation with the references in place, as in a loaded scene.
public class Scene
{
	/// <summary>
	/// Created by a field initialiser, so the root exists before the constructor runs and Node can
	/// parent to it.
	/// </summary>
	public GameObject Root = new GameObject("Scene");
	/// <summary>
	/// The GameManagerConrol that Build adds last, kept so the caller can reach it.
	/// </summary>
	public GameManagerConrol Game;

	/// <summary>
	/// debugLog is copied to GameManagerConrol._debugLog before the root is activated, so it is
	/// already set when that component wakes.
	/// </summary>
	public Scene(bool debugLog = true)
	{
		Root.SetActive(false);
		Build(debugLog);
		Root.SetActive(true);
	}

	/// <summary>
	/// The new object becomes a child of parent, or of Root when parent is null. Passing false to
	/// SetParent keeps the local position, rotation and scale rather than the world ones. With
	/// active false, the object stays asleep even after Root turns on.
	/// </summary>
	public GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent((parent ?? Root).transform, false);
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// This is Node plus one component; the returned component's gameObject is the new node, which
	/// later calls use as a parent.
	/// </summary>
	public T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Node(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Unlike Node, there is no Root fallback, so parent must not be null. The object has a
	/// RectTransform from the start for UI layout fields, and it is left active.
	/// </summary>
	public RectTransform RectNode(string name, GameObject parent)
	{
		GameObject obj = new GameObject(name, typeof(RectTransform));
		obj.transform.SetParent(parent.transform, false);
		return (RectTransform)obj.transform;
	}

	/// <summary>
	/// Wraps a 2x2 texture as a sprite that covers the whole texture, with its pivot at the centre
	/// (0.5, 0.5); each call makes a new texture.
	/// </summary>
	public static Sprite Blank()
	{
		return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
	}

	public Text Text(string name, GameObject parent)
	{
		return Add<Text>(name, parent);
	}

	/// <summary>
	/// The children are named by suffixing the index: name "Cloud" with count 3 gives Cloud0,
	/// Cloud1 and Cloud2, in array order.
	/// </summary>
	GameObject[] Nodes(string name, int count, GameObject parent)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
			list[i] = Node(name + i, parent);
		return list;
	}

	void Build(bool debugLog)
	{
		// The MainCamera tag lets Camera.main find this object; CameraControl.Init reads
		// Camera.main, and CameraControl is added to this same object further down.
		GameObject camera = Node("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		// Data managers come first; GameDesign's Awake loads the design JSON from Resources.
		Add<GameDesign>("GameDesign");
		Add<GameDesignParam>("GameDesignParam");
		Add<PromotionConfig>("PromotionConfig");
		Add<SaveGame>("SaveGame");

		LoadingControl loading = Add<LoadingControl>("Loading");
		loading._bar = Add<Image>("Bar", loading.gameObject);
		loading._strPercent = Text("Percent", loading.gameObject);
		LoadingMini loadingMini = Add<LoadingMini>("LoadingMini");
		// The mini loader starts fully transparent (alpha 0).
		loadingMini._canvas = loadingMini.gameObject.AddComponent<CanvasGroup>();
		loadingMini._canvas.alpha = 0;

		Add<LocalFriendList>("LocalFriendList");
		CoinPool coinPool = Add<CoinPool>("CoinPool");
		// Each pool's template is a child node of the pool itself.
		coinPool._prefab = Node("Coin", coinPool.gameObject);
		HighJumpHintPool hintPool = Add<HighJumpHintPool>("HighJumpHintPool");
		hintPool._prefab = Node("Hint", hintPool.gameObject);
		Add<TrophyManager>("TrophyManager");
		Add<SegmentManager>("SegmentManager");
		TextureManager texture = Add<TextureManager>("TextureManager");
		// Three skybox materials with no shader, one for each of the three clouds below.
		texture._listSkybox = new Material[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
		CameraControl cameraControl = camera.AddComponent<CameraControl>();
		// The blur object starts inactive; EnableBlurCamera and DisableBlurCamera toggle it.
		cameraControl._blur = Node("Blur", camera, false);
		CloudConfig cloud = Add<CloudConfig>("Cloud");
		// CloudConfig.SwitchMap turns on only the cloud whose index equals the map value, so these
		// three cover map values 0 to 2.
		cloud._listCloud = Nodes("Cloud", 3, cloud.gameObject);
		TutorialControl tutorial = Add<TutorialControl>("Tutorial");
		// The tutorial HUD starts hidden.
		tutorial._tutorial = Node("TutorialHud", tutorial.gameObject, false);
		Add<SoundBackGroundManager>("SoundBackGround");
		Add<CharacterSoundPlay>("CharacterSound");
		Add<TouchControl>("TouchControl");

		MainCharacter character = Add<MainCharacter>("MainCharacter");
		character._rigidbody = character.gameObject.AddComponent<Rigidbody>();
		character.MainLight = Add<Light>("MainLight", character.gameObject);
		character._shadow = Node("Shadow", character.gameObject);
		character._listPet = Nodes("Pet", 3, character.gameObject);
		CoinHitCharacter coinHit = Add<CoinHitCharacter>("CoinHit");
		// The effect sits under an inactive Prefabs node, so it stays inactive in the hierarchy
		// even though its own flag is on.
		coinHit._model = Node("Effect", Node("Prefabs", coinHit.gameObject, false));
		coinHit.timeAddCoin = 0.1f;
		// The list gets an empty array, so it holds zero entries rather than null.
		Add<AnimCharacterConfig>("AnimCharacterConfig")._listAnimChar = new AnimCharacterConfig.AnimCharacter[0];

		SunFollow sky = Add<SunFollow>("SunFollow");
		sky.SunMaterial = new Material((Shader)null);
		sky.MoonMaterial = new Material((Shader)null);
		// Sun, moon and both glows are children of _blockSunMoon, so moving or hiding that block
		// moves or hides all four.
		sky._blockSunMoon = Node("BlockSunMoon", sky.gameObject);
		sky.Sun = Node("Sun", sky._blockSunMoon);
		sky.Moon = Node("Moon", sky._blockSunMoon);
		sky.SunGlow = Node("SunGlow", sky._blockSunMoon);
		sky.MoonGlow = Node("MoonGlow", sky._blockSunMoon);
		sky.glSun = Add<SpriteRenderer>("Glow", sky.SunGlow);
		sky.glMoon = Add<SpriteRenderer>("Glow", sky.MoonGlow);
		sky.SunShadow = Add<SpriteRenderer>("SunShadow", sky.gameObject);
		sky.MoonShadow = Add<SpriteRenderer>("MoonShadow", sky.gameObject);
		// All four glow and shadow sprites start white at half alpha (0.5).
		sky.glSun.color = sky.glMoon.color = sky.SunShadow.color = sky.MoonShadow.color = new Color(1, 1, 1, 0.5f);
		// This object is created inactive, so FollowCharacter.LateUpdate, which reads
		// MainCharacter._this, does not run until it is turned on.
		sky._northernLight = Add<FollowCharacter>("NorthernLight", null, false);

		// UI root for the HUD, shop, dialog and ad objects; BuildShop later moves it to the screen
		// centre.
		GameObject canvas = Node("Canvas");
		HudManager hudManager = Add<HudManager>("HudManager", canvas);
		hudManager._fadeInOut = hudManager.gameObject.AddComponent<CanvasGroup>();
		hudManager._hudPlay = Node("HudPlay", hudManager.gameObject);

		HudController hud = Add<HudController>("HudController", canvas);
		hud._fadeInOut = hud.gameObject.AddComponent<CanvasGroup>();
		hud._opacityScreen = Add<CanvasGroup>("Opacity", hud.gameObject);
		// The main menu and most of its panels start inactive; Program reads _mainMenu.activeSelf
		// to report whether loading reached the menu. Active children such as Boost only show once
		// the menu itself is on.
		hud._mainMenu = Node("MainMenu", hud.gameObject, false);
		hud._topLeft = Node("TopLeft", hud._mainMenu, false);
		hud._topRight = Node("TopRight", hud._mainMenu, false);
		hud._enterGame = Node("EnterGame", hud._mainMenu, false);
		hud._midHud = Node("MidHud", hud._mainMenu, false);
		hud._boost = Node("Boost", hud._mainMenu);
		// The VIP reward box reuses HudDailyRewardCollect with _isVip14 set and starts hidden; the
		// daily box starts shown, with its Collect button hidden.
		hud._vip14 = Add<HudDailyRewardCollect>("Vip14", hud._mainMenu, false);
		hud._vip14._isVip14 = true;
		hud._vip14._strTime = Text("Time", hud._vip14.gameObject);
		hud._vip14._btCollect = Node("Collect", hud._vip14.gameObject);
		hud._hudDailyRewardCollect = Add<HudDailyRewardCollect>("DailyReward", hud._mainMenu);
		hud._hudDailyRewardCollect._strTime = Text("Time", hud._hudDailyRewardCollect.gameObject);
		hud._hudDailyRewardCollect._btCollect = Node("Collect", hud._hudDailyRewardCollect.gameObject, false);
		hud._hudDailyFlow = Add<HudPromo>("DailyFlow", hud._mainMenu);
		hud._hudDailyFlow._strTime = Text("Time", hud._hudDailyFlow.gameObject);
		hud._hudRetentionFlow = Add<HudPromo>("RetentionFlow", hud._mainMenu);
		// RetentionFlow is fixed to the Remove_Ads promotion; DailyFlow keeps the field's default
		// value.
		hud._hudRetentionFlow._typePromo = PromotionConfig.Promotion.Remove_Ads;
		hud._hudRetentionFlow._strTime = Text("Time", hud._hudRetentionFlow.gameObject);
		hud._hudWeeklySaveOff = Add<HudWeeklySaveOff>("WeeklySaveOff", hud._mainMenu);
		hud._hudWeeklyEvent = Add<HudWeeklyEvent>("WeeklyEvent", hud._mainMenu);
		hud._hudWeeklyEvent._strTime = Text("Time", hud._hudWeeklyEvent.gameObject);
		hud._hudWeeklyEvent._btPlay = Node("Play", hud._hudWeeklyEvent.gameObject);
		hud._hudEventPlaying = Add<HudEventPlaying>("EventPlaying", hud._mainMenu, false);
		hud._hudEventPlaying._strTime = Text("Time", hud._hudEventPlaying.gameObject);
		hud._hudEventPlaying._free = Node("Free", hud._hudEventPlaying.gameObject, false);

		// HudMainMenu lives on the main menu object itself, so its Awake waits until the menu is
		// activated.
		HudMainMenu mainMenu = hud._mainMenu.AddComponent<HudMainMenu>();
		mainMenu._notify = Node("Notify", hud._mainMenu);
		mainMenu._setting = Node("Setting", hud._mainMenu, false);

		// Program prints the _strCoin and _strStar texts from this top HUD.
		MainTopHud topHud = Add<MainTopHud>("MainTopHud", canvas);
		topHud._strCoin = Text("Coin", topHud.gameObject);
		topHud._strStar = Text("Star", topHud.gameObject);
		topHud._strScore = Text("Score", topHud.gameObject);
		RelicHudObject relic = Add<RelicHudObject>("Relic", canvas);
		relic._listTexture = Nodes("Relic", 3, relic.gameObject);

		// The shop and dialog are built after the HudController, because BuildDialog stores the
		// dialog in hud._dialog.
		BuildShop(canvas, hud);
		BuildDialog(canvas, hud);

		Add<Pine.Unity.IAPPurchasing>("IAPPurchasing");
		Add<SocialController>("SocialController");
		Add<FBController>("FBController");
		Add<Firebase_Auth>("Firebase_Auth");
		Add<Firebase_Data>("Firebase_Data");
		Add<Firebase_Storage>("Firebase_Storage");
		Add<GoogleService>("GoogleService");
		Add<AchivementConfig>("AchivementConfig");
		Pine.Unity.AdsManagerController ads = Add<Pine.Unity.AdsManagerController>("AdsManager");
		// Both ad controllers are children of AdsManager and are referenced from it.
		ads.TapdaqAds_GC = Add<TapdaqAdsController>("TapdaqAds", ads.gameObject);
		ads.unityAds = Add<UnityAdsController>("UnityAds", ads.gameObject);
		TestAds testAds = Add<TestAds>("TestAds", canvas);
		testAds.ShowMessageDialogText = Text("MessageDialog", testAds.gameObject);

		CrossPromotionPopup cross = Add<CrossPromotionPopup>("CrossPromotion", canvas);
		cross.AlphaCanvasGroup = cross.gameObject.AddComponent<CanvasGroup>();
		// The cross-promotion popup starts transparent. Its icon button is placed on the canvas
		// rather than inside the popup, and each default list gets two blank sprites.
		cross.AlphaCanvasGroup.alpha = 0;
		cross.iconButton = Add<Image>("IconButton", canvas).gameObject;
		cross.mainImage = Add<Image>("MainImage", cross.gameObject);
		cross.buttonCloseImage = Add<Image>("Close", cross.gameObject);
		cross.buttonInstallImage = Add<Image>("Install", cross.gameObject);
		cross.defaultBannerList = new List<Sprite> { Blank(), Blank() };
		cross.defaultIconList = new List<Sprite> { Blank(), Blank() };
		Add<WWWHandler>("WWWHandler");
		Add<WeldenexAdsController>("WeldenexAdsController");
		AutoPlayAction auto = Add<AutoPlayAction>("AutoPlayAction", canvas);
		// Nine intro text groups, ListIntroText[0] to ListIntroText[8], all created inactive.
		auto.ListIntroText = new CanvasGroup[9];
		for (int i = 0; i < 9; i++)
			auto.ListIntroText[i] = Add<CanvasGroup>("IntroText" + i, auto.gameObject, false);

		// Added last; its _debugLog is set here, before the constructor activates Root.
		Game = Add<GameManagerConrol>("GameManager");
		Game._debugLog = debugLog;
	}

	void BuildShop(GameObject canvas, HudController hud)
	{
		// The 3D preview sits under Root rather than the canvas. It holds 17 model templates, so
		// HudCharacter3dModel.InitModel takes indexes 0 to 16, and its light stays off until a
		// model is shown.
		HudCharacter3dModel model = Add<HudCharacter3dModel>("Character3dModel");
		model._listModel = Nodes("Model", 17, model.gameObject);
		model._light = Node("Light", model.gameObject, false);
		// Shop panels start inactive; Tab below reparents and activates the world, dancer and pet
		// panels.
		HudDancer dancer = Add<HudDancer>("HudDancer", canvas, false);
		dancer._atlasAvatar = new UnityEngine.U2D.SpriteAtlas();
		HudPetShop pet = Add<HudPetShop>("HudPetShop", canvas, false);
		HudWorld world = Add<HudWorld>("HudWorld", canvas, false);
		world._lock = Node("Lock", world.gameObject);
		HudShopNew shopNew = Add<HudShopNew>("HudShopNew", canvas, false);
		shopNew._notify = Node("Notify", shopNew.gameObject);
		Add<HudPromos>("HudPromos", canvas, false);

		// The character shop: a screen overlay canvas is centred on the screen; each tab holds its shop panel.
		canvas.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
		// Four top-bar tab titles, each with a background Image and a Text child.
		HudCharacterShop shop = Add<HudCharacterShop>("HudCharacterShop", canvas);
		shop._rectTopButton = RectNode("TopButton", shop.gameObject);
		shop._listTag = new ButtonTitle[4];
		for (int i = 0; i < 4; i++)
		{
			ButtonTitle title = shop._listTag[i] = Add<ButtonTitle>("Title" + i, shop._rectTopButton.gameObject);
			title._backgroud = title.gameObject.AddComponent<Image>();
			title._txt = Text("Text", title.gameObject);
		}
		// Wraps a panel in a new tab: a RectTransform node named after T (for example Tag_World)
		// that carries a CanvasGroup. The panel moves under it with its local values kept and is
		// switched on, and the T added to the tab is returned.
		T Tab<T>(GameObject panel) where T : Component
		{
			GameObject tab = RectNode(typeof(T).Name, shop.gameObject).gameObject;
			tab.AddComponent<CanvasGroup>();
			panel.transform.SetParent(tab.transform, false);
			panel.SetActive(true);
			return tab.AddComponent<T>();
		}
		shop._tagWorld = Tab<Tag_World>(world.gameObject);
		shop._tagDancer = Tab<Tag_Dancer>(dancer.gameObject);
		shop._tagFelix = Tab<Tag_Felix>(pet.gameObject);
		// PowerUps is created under Root and then moved straight into the Boost tab by Tab.
		GameObject powerUps = Node("PowerUps");
		shop._tagBoost = Tab<Tag_Boost>(powerUps);
		shop._tagBoost._listUpgrade = new UpgradeInterface[4];
		shop._tagBoost._listSingleUse = new SingleUseInterface[4];
		// Index i doubles as the enum value, so slot 2 gets PowerUp value 2 and single-use value
		// 2.
		for (int i = 0; i < 4; i++)
		{
			UpgradeInterface upgrade = shop._tagBoost._listUpgrade[i] = Add<UpgradeInterface>("Upgrade" + i, powerUps);
			upgrade._type = (SaveGame.PowerUp.enumPowerUp)i;
			upgrade._strLevel = Text("Level", upgrade.gameObject);
			SingleUseInterface single = shop._tagBoost._listSingleUse[i] = Add<SingleUseInterface>("SingleUse" + i, powerUps);
			single._type = (SingleUseInterface.TypeSingleUse)i;
			single._strNum = Text("Num", single.gameObject);
		}
		// The avatar list sits inside the dancer panel: a horizontal row plus one inactive avatar
		// template under Prefabs.
		HudAvatarCharacter avatars = Add<HudAvatarCharacter>("AvatarCharacter", dancer.gameObject);
		avatars._grayScale = new Material((Shader)null);
		avatars._rect = RectNode("Row", avatars.gameObject);
		avatars._rect.gameObject.AddComponent<HorizontalLayoutGroup>();
		avatars._avatar = Add<AvatarInterface>("Avatar", Node("Prefabs", avatars.gameObject, false));
		// Adding LayoutElement first gives the avatar a RectTransform, which the cast on the next
		// line needs; the template is 50 by 50 with a preferred width of 50.
		avatars._avatar.gameObject.AddComponent<LayoutElement>().preferredWidth = 50;
		((RectTransform)avatars._avatar.transform).sizeDelta = new Vector2(50, 50);
		avatars._avatar._img = Add<Image>("Image", avatars._avatar.gameObject);
		avatars._avatar._lock = Add<Image>("Lock", avatars._avatar.gameObject);
	}

	/// <summary>
	/// Each dialog content starts inactive, with a Desc text that has its own CanvasGroup.
	/// </summary>
	T Content<T>(string name, GameObject parent) where T : DialogInterface
	{
		T content = Add<T>(name, parent, false);
		content._strDesc = Text("Desc", content.gameObject);
		content._strDesc.gameObject.AddComponent<CanvasGroup>();
		return content;
	}

	/// <summary>
	/// Each dialog button also gets a CanvasGroup of its own.
	/// </summary>
	Button DialogButton(string name, GameObject parent)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<CanvasGroup>();
		return button;
	}

	void BuildDialog(GameObject canvas, HudController hud)
	{
		// The game's DOTween setting: Quit_Game pauses time and restores it only when its close tween ends.
		DG.Tweening.DOTween.defaultTimeScaleIndependent = true;
		// Dialog and its DialogCanvas group are separate objects on the canvas, and both are
		// created inactive.
		Dialog dialog = Add<Dialog>("Dialog", canvas, false);
		hud._dialog = dialog;
		dialog._canvas = Add<CanvasGroup>("DialogCanvas", canvas, false);
		dialog._rectBox = Add<Image>("Box", dialog.gameObject).rectTransform;
		dialog._rectBox.gameObject.AddComponent<CanvasGroup>();
		GameObject box = dialog._rectBox.gameObject;
		dialog._rectTitle = RectNode("Title", box);
		dialog._strTitle = Text("Title", dialog._rectTitle.gameObject);
		dialog._btNo = DialogButton("No", box);
		dialog._strButtonNo = Text("Text", dialog._btNo.gameObject);
		dialog._spriteNo = Add<Image>("Image", dialog._btNo.gameObject);
		dialog._btYes = DialogButton("Yes", box);
		dialog._strButtonYes = Text("Text", dialog._btYes.gameObject);
		dialog._spriteYes = Add<Image>("Image", dialog._btYes.gameObject);
		dialog._btOut = DialogButton("Out", box);
		dialog._btClick = DialogButton("Stars", box);
		// Five star images in a row, 100 units apart: x = 0, 100, 200, 300 and 400.
		for (int i = 0; i < 5; i++)
			Add<Image>("Star" + i, dialog._btClick.gameObject).transform.localPosition = new Vector3(i * 100, 0, 0);
		dialog._rectRateStar = RectNode("RateStar", box);
		// The locked and active star sprites are both blank.
		dialog._starLock = Blank();
		dialog._starActive = Blank();
		dialog._dialogNormal = Content<DialogNormal>("Normal", box);
		dialog._dialogDiffcult = Content<DialogNormal>("Diffcult", box);
		// The Diffcult content also gets an Icon image, which DialogNormal.SetIcon writes to.
		dialog._dialogDiffcult._icon = Add<Image>("Icon", dialog._dialogDiffcult.gameObject);
		dialog._dialogLinkFB = Content<DialogNormal>("LinkFB", box);
		dialog._dialogRate = Content<DialogNormal>("Rate", box);
		dialog._dialogConvertTrpophy = Content<DialogNormal>("ConvertTrophy", box);
		// ConvertTrophy gets a second text, Coin, held in _strText_1.
		dialog._dialogConvertTrpophy._strText_1 = Text("Coin", dialog._dialogConvertTrpophy.gameObject);
		dialog._dialogChangeMode = Content<DialogChangeMode>("ChangeMode", box);
		// ChangeMode, Offer and SellectRun each get the text their own method fills: mode name,
		// time left and world name.
		dialog._dialogChangeMode._strMode = Text("Mode", dialog._dialogChangeMode.gameObject);
		dialog._dialogOffer = Content<DialogOffer>("Offer", box);
		dialog._dialogOffer._strTime = Text("Time", dialog._dialogOffer.gameObject);
		dialog._dialogSellectRun = Content<DialogSellectRun>("SellectRun", box);
		dialog._dialogSellectRun._strWorld = Text("World", dialog._dialogSellectRun.gameObject);
	}
}
