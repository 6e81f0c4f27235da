/*
 * Checks gameplay pieces one by one: the sky's day and night cycle, coin hit effects, the button
 * cool-down, weighted jump animations, recording and replay of the character's actions, the
 * texture snapshot asset, tiles, button titles and UserInfo scoring. Tests that need the whole
 * game call TestGame.Start, while the others call TestGame.Build and add their own components.
 * Time is advanced with EngineLoop.Run or Step, often with an explicit delta such as 0.25 seconds,
 * so the expected values follow from frame count times delta.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Map = TextureManager.WorldMap;
using Anim = AnimCharacterConfig;

public class GameplayTests
{
	[Fact]
	public void SkyRunsTheDayNightCycleOfTheLoadedWorld()
	{
		TestGame.Start();
		SunFollow sky = SunFollow._this;
		Assert.Same(TextureManager.Instance._listSkybox[0], RenderSettings.skybox);
		// On Hard with _perHard 100, after 30 frames of 0.25 s (7.5 s) the sun is up at a height
		// of 200 to 250. Forty frames later (17.5 s in all) the moon and the northern light have
		// replaced it.
		SaveGame._this.dataSaveDetail._typeCurrentPlay = SaveGame.TypeDifficult.Hard;
		sky._perHard = 100;
		EngineLoop.Run(30, 0.25f);
		Assert.True(sky.Sun.activeSelf);
		Assert.InRange(sky.Sun.transform.position.y, 200, 250);
		EngineLoop.Run(40, 0.25f);
		Assert.False(sky.Sun.activeSelf);
		Assert.True(sky.Moon.activeSelf && sky._northernLight.gameObject.activeSelf);

		foreach (Map map in new[] { Map.Jungle_Map, Map.Ice_Map })
		{
			// Reloading a world restarts the cycle. After 16 frames of 0.25 s (4 s) it sits
			// halfway between the world's first two lighting settings, which is where the sky, fog
			// and main light colours are checked.
			SegmentManager._this.LoadSegmentWorldConfig(map, true);
			EngineLoop.Run(16, 0.25f);
			List<SunFollow.EnvironmentLighting> s = sky.listSetting;
			Assert.False(sky.Sun.activeSelf);
			Assert.Equal(Color.Lerp(s[0].SkyColor, s[1].SkyColor, 0.5f), RenderSettings.ambientSkyColor);
			Assert.Equal(Color.Lerp(s[0].FogColor, s[1].FogColor, 0.5f), RenderSettings.fogColor);
			Assert.Equal(Color.Lerp(s[0].MainLight, s[1].MainLight, 0.5f), MainCharacter._this.MainLight.color);
			Assert.False(sky._northernLight.gameObject.activeSelf);
		}
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void CoinEffectsAreLimitedToTwoPerWindowAndLastHalfASecond()
	{
		TestGame.Build();
		CoinHitCharacter coins = CoinHitCharacter.Instace;
		// A step and a 150 ms real sleep come before the hits. Three hits then give only two
		// active effects, and all of them are gone three frames later.
		EngineLoop.Step();
		Thread.Sleep(150);
		for (int i = 0; i < 3; i++)
			coins.AddHitCoin();
		EngineLoop.Run(28);
		Assert.Equal(2, coins.transform.Cast<Transform>().Count(t => t.gameObject.activeInHierarchy));
		EngineLoop.Run(3);
		Assert.Equal(0, coins.transform.Cast<Transform>().Count(t => t.gameObject.activeInHierarchy));
	}

	[Fact]
	public void CoolDownFillsOverTimeFasterWhenHeld()
	{
		Scene scene = TestGame.Build();
		ButtonCoolDownManager cool = scene.Add<ButtonCoolDownManager>("CoolDown");
		ButtonCoolDown button = scene.Add<ButtonCoolDown>("Button");
		Image image = button._coolDown = scene.Add<Image>("Fill", button.gameObject);
		cool._listButtonCoolDown = new[] { button };
		// SetStartTime(1, 1) starts a one-second cool-down, which is half full after 10 steps of
		// 0.05 s. SetStartTime(1, 0) empties it.
		cool.SetStartTime(1, 1);
		EngineLoop.Run(10, 0.05f);
		Assert.Equal(0.5f, image.fillAmount, 3);
		cool.SetStartTime(1, 0);
		Assert.Equal(0, image.fillAmount);
		// A single tap and release leaves it touchable. Holding the mouse then completes it in 9
		// more steps, 0.55 s after the restart in all, which is less than the one second it takes
		// unheld.
		Input.SetMouseButton(0, true);
		EngineLoop.Step(0.05f);
		Input.SetMouseButton(0, false);
		EngineLoop.Step(0.05f);
		Assert.True(cool.CanTouch());
		Input.SetMouseButton(0, true);
		EngineLoop.Run(9, 0.05f);
		Assert.True(cool.IsComplete());
		Assert.Equal(1, image.fillAmount);
	}

	[Fact]
	public void JumpAnimationsArePickedByWeight()
	{
		TestGame.Build();
		Anim anim = new GameObject().AddComponent<Anim>();
		Anim.AnimConfig C(string name, int percent) => new Anim.AnimConfig { _animEnd = name, _percent = percent };
		// Short jumps weigh A at 0 and B at 100, so index 1 (B) is picked. An empty long-jump list
		// gives -1.
		anim._listAnimChar = new[] { new Anim.AnimCharacter { _listShortJump = new[] { C("A", 0), C("B", 100) }, _listLongJump = new Anim.AnimConfig[0] } };
		Assert.Equal(1, anim.AnimShortJump());
		Assert.Equal("B", anim.JumpShortEnd());
		Assert.Equal(-1, anim.AnimLongJump());
		Assert.Equal("JumpBegin", anim.JumpBegin());
	}

	[Fact]
	public void RecordingIsSavedAndReplayedIntoTheCharacter()
	{
		TestGame.Start();
		string dir = Environment.CurrentDirectory;
		AutoPlayAction auto = new GameObject().AddComponent<AutoPlayAction>();
		MainCharacter character = MainCharacter._this;
		HudController.Instance._isPlayGame = true;
		auto.Init();
		auto.StartRecord();
		EngineLoop.Run(5);
		auto.AddAction(AutoPlayAction.enumAutoPlayAction.jump);
		EngineLoop.Run(5);
		auto.AddAction(AutoPlayAction.enumAutoPlayAction.right);
		Vector3 end = character._transform.position;
		// EndRecord runs with the current directory set to the test binaries' folder, from which
		// the recording is read back through Resources.Load. The finally block restores the
		// directory even if EndRecord throws.
		Environment.CurrentDirectory = AppContext.BaseDirectory;
		try { auto.EndRecord(); }
		finally { Environment.CurrentDirectory = dir; }

		HudController.Instance._isPlayGame = false;
		auto.Init();
		// The saved bytes are deserialized with BinaryFormatter and must hold 10 position entries.
		auto.ListAutoPlayPosition = (List<AutoPlayAction.AutoPlayPositionStore>)new BinaryFormatter().Deserialize(new MemoryStream(Resources.Load<TextAsset>("Design/recordPlay").bytes));
		Assert.Equal(10, auto.ListAutoPlayPosition.Count);
		character.Init();
		auto.ListIntroText = new CanvasGroup[9];
		for (int i = 0; i < 9; i++)
			auto.ListIntroText[i] = new GameObject().AddComponent<CanvasGroup>();
		auto.StartPlayRecord();
		TestGame.Run(() => !auto.IsPlayingRecord());
		// Replay must end where the recording did, in a jump with _touch at 1, and must then stop
		// the music.
		Assert.Equal(end, character._transform.position);
		Assert.True(character._isJump);
		Assert.Equal(1, character._touch);
		TestGame.Run(() => SoundBackGroundManager._this._currentMusic == null);
		Assert.Equal("flying_logo", CharacterSoundPlay._this._lastSound);
	}

	[Fact]
	public void LevelTextureSnapshotHoldsTheControllerValues()
	{
		TestGame.Build();
		TextureController c = new GameObject().AddComponent<TextureController>();
		c._map = Map.Ice_Map;
		c._skyBoxMaterial = new Material((Shader)null);
		c._platform = c._portal = c._decord = c._island = c._islandHole = c._mountain = c._leafAlpha = new TextureController.ListMaterial { _material = c._skyBoxMaterial };
		c._skyBoxSetting = JsonUtility.FromJson<TextureControllerParams.SkyboxSetting>(Resources.Load<TextAsset>("Design/SkyBox_Ice_Map").text);
		TextureControllerParams asset = ScriptableObject.CreateInstance<TextureControllerParams>();
		// CloneFrom copies materials by reference, so the asset holds the same objects. It gives
		// the asset its own skybox setting list but shares the items. Removing the first item from
		// the asset leaves the controller with 4 and moves the controller's second item to index 0
		// of the asset.
		asset.CloneFrom(c);
		Assert.Equal(Map.Ice_Map, asset._map);
		Assert.Same(c._skyBoxMaterial, asset._mountain._material);
		Assert.Same(c._skyBoxMaterial, asset._portal._material);
		asset._skyBoxSetting.listSetting.RemoveAt(0);
		Assert.Equal(4, c._skyBoxSetting.listSetting.Count);
		Assert.Same(c._skyBoxSetting.listSetting[1], asset._skyBoxSetting.listSetting[0]);
	}

	[Fact]
	public void TilesButtonTitleAndUserInfo()
	{
		Scene scene = TestGame.Build();
		Material material = new Material((Shader)null);
		// Every subclass of Tile.TileInterface in the game's assembly is found by reflection, so a
		// new tile type is checked without editing the test. InitPrefab must give the built copy
		// the material and parent it to the tile.
		foreach (Type type in typeof(Tile.TileInterface).Assembly.GetTypes())
			if (type.IsSubclassOf(typeof(Tile.TileInterface)))
			{
				Tile.TileInterface tile = (Tile.TileInterface)scene.Node(type.Name).AddComponent(type);
				tile._prefab = scene.Node("Prefab");
				tile._prefab.AddComponent<MeshRenderer>();
				GameObject built = tile.InitPrefab(material);
				Assert.Same(material, built.GetComponent<MeshRenderer>().material);
				Assert.Same(tile.transform, built.transform.parent);
			}

		ButtonTitle title = scene.Add<ButtonTitle>("Title");
		title._backgroud = scene.Add<Image>("Background", title.gameObject);
		title._txt = scene.Text("Text", title.gameObject);
		// Enable gives font size 28 and a background alpha of 50/255. Disable gives 24 and a text
		// alpha of 0.7.
		title.Enable();
		Assert.Equal(28, title._txt.fontSize);
		Assert.Equal(50f / 255, title._backgroud.color.a);
		title.Disable();
		Assert.Equal(24, title._txt.fontSize);
		Assert.Equal(0.7f, title._txt.color.a);

		UserInfo info = new UserInfo();
		// UpdateScore returns true and keeps the score only when it beats the current one: 10 is
		// kept and 5 is refused.
		Assert.True(info.UpdateScore(10));
		Assert.False(info.UpdateScore(5));
		Assert.Equal(10, info._Score);
	}
}
