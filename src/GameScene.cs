/*
 * Builds the game's scene by hand, in place of a loaded Unity scene. Load makes the roots
 * inactive, fills them with components, settings and placeholder art through the small helpers at
 * the end, then activates Common, ApplicationManager, Game and the UI root in that order so all
 * their components wake together. Templates go under a Prefabs root that Load never activates, so
 * they stay asleep until the game copies them. Buttons are wired by object and method name, and
 * one private field of GameController is set by reflection.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start: creates the objects the game's scene holds, with their settings, prefabs and level
/// data, as Unity would load them. Art and sounds are blank placeholders that carry names only.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// 床の幅 (tiles of one row cover -224 to 224; the dwarf is kept within ±190)
	/// </summary>
	const float FloorEdge = 224;

	/// <summary>
	/// Each root is filled while inactive, then all wake together, as a loaded scene does.
	/// </summary>
	public static void Load()
	{
		// Never activated below, so every template under it stays inactive.
		GameObject wPrefabs = Make("Prefabs", null);

		GameObject wCommon = Make("Common", null);
		SoundManager wSound = Add<SoundManager>(Make("SoundManager", wCommon));
		List<AudioClip> wClips = new List<AudioClip>();
		// Each clip is one second long (44100 mono samples at 44100 Hz), named after the sound it
		// stands for.
		foreach (string wName in new string[] { "SE_STEP", "SE_PICKAXE", "SE_ITEM", "SE_FREEZE", "SE_RECOVER", "SE_GOLD", "SE_BOMB", "SE_CAUGHT", "SE_GAMEOVER", "OK", "RESULT", "GAME_00", "RESULT_BGM", "JNG_GAME" }) {
			wClips.Add(AudioClip.Create(wName, 44100, 1, 44100, false));
		}
		wSound.Clips = wClips.ToArray();
		Add<RankingController>(Make("RankingController", wCommon));

		GameObject wApp = Make("ApplicationManager", null);
		Add<ApplicationManager>(wApp);

		// ゲーム
		GameObject wGame = Make("Game", null);
		GameController wController = Add<GameController>(Make("GameController", wGame));
		GameObject wRegion = Make("GameRegion", wGame);
		wController.GameRegion = wRegion;
		ClassList wClassList = new ClassList();
		// Ascending upper marks of the score classes: a score of 120 is above 99 and within 199,
		// so it falls in CLASS_2.
		int[] wMarks = { 49, 99, 199, 499, 9999 };
		wClassList.Param = new ClassList.ClassParam[wMarks.Length];
		for (int i = 0; i < wMarks.Length; i++) {
			wClassList.Param[i] = new ClassList.ClassParam { Score = wMarks[i], ClassName = "CLASS_" + i };
		}
		// The field is private, so it is set by name through reflection; if m_ClassList is
		// renamed, GetField returns null and SetValue throws.
		typeof(GameController).GetField("m_ClassList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(wController, wClassList);

		// The character is made before the camera, which is given it as the target to follow.
		Character wCharacter = CreateCharacter(wRegion, wPrefabs);
		CreateThorn(wRegion, wPrefabs);
		CreateFloors(wRegion, wPrefabs);

		BackgroundController wBackgrounds = Add<BackgroundController>(Make("BackgroundController", wRegion));
		wBackgrounds.Backgrounds = new Background[3];
		for (int i = 0; i < 3; i++) {
			Background wBackground = Add<Background>(Make("Background" + i, wBackgrounds.gameObject));
			// Each background gets two rock creators, at x = -200 and x = 200.
			wBackground.Rocks1 = Add<RockCreator>(Make("Rocks1", wBackground.gameObject, -200, 0));
			wBackground.Rocks2 = Add<RockCreator>(Make("Rocks2", wBackground.gameObject, 200, 0));
			wBackgrounds.Backgrounds[i] = wBackground;
		}

		GameObject wCamera = Make("Camera", wRegion);
		Add<Camera>(wCamera);
		SmoothFlow wFlow = Add<SmoothFlow>(wCamera);
		wFlow.Target = wCharacter.gameObject;
		// The camera keeps a vertical offset of -100 from the dwarf.
		wFlow.OffsetY = -100;
		wCharacter.GameCamera = wCamera.GetComponent<Camera>();

		GameObject wUIRoot = CreateUI(wApp, wController.gameObject, wPrefabs);

		// Prefabs is left out on purpose, see above.
		foreach (GameObject wRoot in new GameObject[] { wCommon, wApp, wGame, wUIRoot }) {
			wRoot.SetActive(true);
		}
	}

	static Character CreateCharacter(GameObject region, GameObject prefabs)
	{
		GameObject wObject = Make("Character", region);
		Add<Rigidbody>(wObject);
		// The dwarf's box is 40 by 60, solid (not a trigger) and tagged Player.
		Box(wObject, 40, 60, false, "Player");
		Character wCharacter = Add<Character>(wObject);
		wCharacter.Speed = 150;
		wCharacter.Gravity = -300;
		wCharacter.WaitTime = 1;
		wCharacter.ShadowTime = 2;
		wCharacter.Sprite = Sprite("Sprite", wObject, "dwarf_0");
		Add<Animation>(wCharacter.Sprite.gameObject);
		wCharacter.Clips = Add<tk2dSpriteAnimation>(Make("Clips", wObject));
		wCharacter.BiribiriL = Sprite("BiribiriL", wObject, "biribiri").gameObject;
		wCharacter.BiribiriR = Sprite("BiribiriR", wObject, "biribiri").gameObject;
		wCharacter.Tsuruhashi = Sprite("Tsuruhashi", wObject, "tsuruhashi").gameObject;
		wCharacter.BombBag = Make("BombBag", wObject, 0, 40).transform;
		// The broken-tile template holds a left and a right tile sprite.
		wCharacter.TileBrokenPrefab = Make("TileBroken", prefabs);
		Sprite("Left", wCharacter.TileBrokenPrefab, "tile");
		Sprite("Right", wCharacter.TileBrokenPrefab, "tile");
		wCharacter.Effect = Sprite("Effect", prefabs, "effect").gameObject;

		// Shadows follow the dwarf from above; the ghost takes them last first.
		Vector3[] wOffsets = { new Vector3(-30, 70, 0), new Vector3(30, 70, 0), new Vector3(-60, 120, 0), new Vector3(60, 120, 0) };
		// Four shadows; with the dwarf's own sprite, Sprites holds five, index 0 being the dwarf.
		wCharacter.Shadows = new Flower[wOffsets.Length];
		List<tk2dSprite> wSprites = new List<tk2dSprite> { wCharacter.Sprite };
		for (int i = 0; i < wOffsets.Length; i++) {
			// Shadows hang from the region, not from the dwarf, so they move only as their Flower
			// follows the offset.
			tk2dSprite wSprite = Sprite("Shadow" + i, region, "dwarf_" + (i + 1));
			Flower wFlower = Add<Flower>(wSprite.gameObject);
			wFlower.Target = wObject;
			wFlower.Offset = wOffsets[i];
			wFlower.Speed = 5;
			// Each shadow's collider starts disabled.
			Box(wSprite.gameObject, 30, 30, false, "Untagged").enabled = false;
			wCharacter.Shadows[i] = wFlower;
			wSprites.Add(wSprite);
		}
		wCharacter.Sprites = wSprites.ToArray();
		return wCharacter;
	}

	static void CreateThorn(GameObject region, GameObject prefabs)
	{
		// The ghost starts 400 above the origin, the same as its MaxDistance.
		GameObject wObject = Make("Thorn", region, 0, 400);
		Thorn wThorn = Add<Thorn>(wObject);
		wThorn.Animation = Add<tk2dSpriteAnimator>(wObject);
		wThorn.Speed = 4;
		wThorn.MaxSpeed = 8;
		wThorn.MaxDistance = 400;
		wThorn.DeadDistance = 60;
		wThorn.xSpeed = 2;
		wThorn.Kemuri = Sprite("Kemuri", wObject, "kemuri").gameObject;
		wThorn.HelpPrefab = Sprite("Help", prefabs, "help").gameObject;
	}

	/// <summary>
	/// Four row shapes (gap in the middle, left, right, two gaps), ten groups of three rows, the
	/// items, enemies, coins and cages.
	/// </summary>
	static void CreateFloors(GameObject region, GameObject prefabs)
	{
		FloorFactory wFactory = Add<FloorFactory>(Make("FloorFactory", region));
		wFactory.Floors = new List<GameObject>();
		wFactory.Space = 160;
		wFactory.CreateDistance = 1200;
		wFactory.Indeies = new int[] { 0, 1, 2, 3, 4, 5, 99, 99 };

		// Each pair is the left and right edge of one gap; the last row has two gaps.
		float[][] wGaps = { new float[] { -40, 40 }, new float[] { -130, -50 }, new float[] { 50, 130 }, new float[] { -150, -70, 70, 150 } };
		GameObject[] wRows = new GameObject[wGaps.Length];
		for (int r = 0; r < wGaps.Length; r++) {
			wRows[r] = Make("Row" + r, prefabs);
			Floor wFloor = Add<Floor>(wRows[r]);
			List<FloorInfo> wTiles = new List<FloorInfo>();
			float wLeft = -FloorEdge;
			// Tiles fill the spaces between gaps, one more tile than gaps: for gaps -130 to -50
			// the tiles run -224 to -130 (centre -177, width 94) and -50 to 224 (centre 87, width
			// 274).
			for (int i = 0; i <= wGaps[r].Length; i += 2) {
				float wRight = i < wGaps[r].Length ? wGaps[r][i] : FloorEdge;
				GameObject wTile = Make("Tile" + wTiles.Count, wRows[r], (wLeft + wRight) / 2, 0);
				tk2dTiledSprite wSprite = Add<tk2dTiledSprite>(wTile);
				wSprite.dimensions = new Vector2(wRight - wLeft, 32);
				Add<Renderer>(wTile);
				Box(wTile, wRight - wLeft, 32, false, "Floor");
				wTiles.Add(new FloorInfo { Sprite = wTile, GoldRate = 30 });
				// After the last gap the left edge moves to the floor edge, which ends the loop.
				wLeft = i + 1 < wGaps[r].Length ? wGaps[r][i + 1] : FloorEdge;
			}
			wFloor.Floors = wTiles.ToArray();
		}

		wFactory.FloorGroups = new FloorGroup[10];
		for (int g = 0; g < wFactory.FloorGroups.Length; g++) {
			FloorInfo[] wInfos = new FloorInfo[3];
			for (int i = 0; i < wInfos.Length; i++) {
				// Group g uses rows g, g+1 and g+2, wrapping after the fourth: group 3 uses rows
				// 3, 0 and 1.
				GameObject wRow = wRows[(g + i) % wRows.Length];
				// The item lies on the row's first tile; enemies stand on the tile after it.
				wInfos[i] = new FloorInfo { Sprite = wRow, GoldRate = 30, EnemyRate = (g + i) % 3, IsItem = i == 1,
					Point = new Vector3(wRow.GetComponent<Floor>().Floors[0].Sprite.transform.localPosition.x, 40, 0) };
			}
			wFactory.FloorGroups[g] = new FloorGroup { Name = "Group" + g, color = Color.white, SpriteName = "floor_" + g, floorInfo = wInfos };
		}

		wFactory.Items = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			wFactory.Items[i] = Sprite("Item" + i, prefabs, "item_" + i).gameObject;
			// Type follows the index: 0 pickaxe, 1 shield, 2 bomb.
			Add<Item>(wFactory.Items[i]).Type = i;
			Box(wFactory.Items[i], 30, 30, true, "Item");
		}

		wFactory.EnemyPrefabs = new Enemy[3];
		// Two wizard templates and one Pac.
		EnemyTypes[] wTypes = { EnemyTypes.Wizard, EnemyTypes.Wizard, EnemyTypes.Pac };
		for (int i = 0; i < 3; i++) {
			Enemy wEnemy = Add<Enemy>(Make("Enemy" + i, prefabs));
			wEnemy.EnemyType = wTypes[i];
			wEnemy.Picture = Sprite("Picture", wEnemy.gameObject, "enemy_" + i);
			Box(wEnemy.gameObject, 40, 40, true, "Enemy");
			wFactory.EnemyPrefabs[i] = wEnemy;
		}

		wFactory.GoldPrefab = Add<Gold>(Sprite("Gold", prefabs, "gold").gameObject);
		// The coin is a trigger with no tag.
		Box(wFactory.GoldPrefab.gameObject, 24, 24, true, "Untagged");

		wFactory.OriPrefab = Make("Ori", prefabs);
		Add<Ori>(wFactory.OriPrefab).ori = Sprite("Cage", wFactory.OriPrefab, "ori").gameObject;
		Box(wFactory.OriPrefab, 40, 40, true, "Ori");
	}

	static GameObject CreateUI(GameObject app, GameObject controller, GameObject prefabs)
	{
		// Program.Status finds the UI by this exact name.
		GameObject wRoot = Make("UI Root (2D) Portrait", null);
		UIManager wUI = Add<UIManager>(wRoot);

		// Panels start inactive; Open activates them.
		GameObject wGame = Panel("GameUI", wRoot);
		wUI.GameUI = Add<GameUI>(wGame);
		wUI.GameUI.GoldValue = Add<tk2dTextMesh>(Make("GoldValue", wGame));
		// A second text mesh linked to the gold value, with Target and Me set.
		Syn wShadow = Add<Syn>(Make("GoldValueShadow", wGame));
		wShadow.Target = wUI.GameUI.GoldValue;
		wShadow.Me = Add<tk2dTextMesh>(wShadow.gameObject);
		wUI.GameUI.Tap = Make("Tap", wGame);
		Sprite("TapLeft", wUI.GameUI.Tap, "tap");
		Sprite("TapRight", wUI.GameUI.Tap, "tap");
		wUI.GameUI.Tap.SetActive(false);
		// The pause button sends PressPause to the GameUI's own object.
		wUI.GameUI.PauseButton = Button("pause", wGame, wGame, "PressPause");

		GameObject wHowTo = Panel("HowTo", wRoot);
		wUI.HowTo = Add<HowToController>(wHowTo);
		HowToPanel wPages = Add<HowToPanel>(wHowTo);
		wPages.HowTo = Label("HowToEnglish", wHowTo, "Move left or right, drop through the gaps and get away from the ghost.").gameObject;
		wPages.HowTo_JP = Label("HowToJapanese", wHowTo, "左右に動いて床のすき間から落ち、おばけから逃げよう。").gameObject;
		// The close button reaches HowToController.OnPushClose, which passes OnPushCloseHowTo to
		// the target set beforehand.
		Button("howto-close", wHowTo, wHowTo, "OnPushClose");

		GameObject wPause = Panel("PauseMenu", wRoot);
		wUI.PauseMenu = Add<UIPauseMenu>(wPause);
		// These names are GameControllerBase's flows, sent to the controller's object.
		Button("resume", wPause, controller, "ClosePauseMenu");
		Button("retry", wPause, controller, "Retry");
		Button("title", wPause, controller, "Title");

		GameObject wMenu = Panel("Menu", wRoot);
		wUI.Menu = Add<EX2D_GUIController>(wMenu);
		// Sent to the ApplicationManager's object, where the menu state's handlers answer.
		Button("start", wMenu, app, "OnPushStart");
		Button("ranking", wMenu, app, "OnPushRanking");
		Button("fortune", wMenu, app, "OnPushFortuneTelling");
		// With the prefix "Share" these call ShareTwitter, ShareLine, ShareGooglePlus and
		// ShareFacebook.
		Shares(wMenu, controller, "Share");

		GameObject wFortune = Panel("FortuneTelling", wRoot);
		wUI.FortuneTelling = Add<EX2D_GUIController>(wFortune);
		Button("back", wFortune, app, "OnPushBack");

		GameObject wRanking = Panel("Ranking", wRoot);
		wUI.Ranking = Add<RankingPanel>(wRanking);
		wUI.Ranking.RankingList = Label("RankingList", wRanking, "");
		wUI.Ranking.MyHighScore = Label("MyHighScore", wRanking, "");
		Button("back", wRanking, app, "OnPushBack");

		// Result and Over are templates under Prefabs, with the same labels and buttons.
		wUI.ResultPrefab = ResultPanel("Result", prefabs, controller);
		wUI.OverPrefab = ResultPanel("Over", prefabs, controller);
		return wRoot;
	}

	static GameObject ResultPanel(string name, GameObject prefabs, GameObject controller)
	{
		GameObject wPanel = Make(name, prefabs);
		UIResultClear wResult = Add<UIResultClear>(wPanel);
		wResult.Score = Label("Score", wPanel, "");
		wResult.ClassName = Label("ClassName", wPanel, "");
		wResult.Best = Label("Best", wPanel, "");
		UILabel wNew = Label("NewRecord", wPanel, "NEW RECORD");
		// The new-record label gets a colour tween pointed at itself.
		Add<ColorTween>(wNew.gameObject).sprite = wNew;
		wResult.NewRecord = wNew.gameObject;
		Button("retry", wPanel, controller, "Retry");
		Button("title", wPanel, controller, "Title");
		// With "ShareResult" the buttons call the score-sharing flows instead of the menu ones.
		Shares(wPanel, controller, "ShareResult");
		return wPanel;
	}

	static void Shares(GameObject panel, GameObject controller, string prefix)
	{
		Button("twitter", panel, controller, prefix + "Twitter");
		Button("line", panel, controller, prefix + "Line");
		Button("gplus", panel, controller, prefix + "GooglePlus");
		Button("facebook", panel, controller, prefix + "Facebook");
	}

	/// <summary>
	/// A root starts inactive until the whole scene is made; anything else starts active.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
	{
		// A root (no parent) starts inactive; a child keeps the default active state and takes its
		// position as local.
		GameObject wObject = new GameObject(name);
		if (parent == null) {
			wObject.SetActive(false);
		} else {
			wObject.transform.parent = parent.transform;
		}
		wObject.transform.localPosition = new Vector3(x, y, 0);
		return wObject;
	}

	static GameObject Panel(string name, GameObject root)
	{
		GameObject wPanel = Make(name, root);
		// Make leaves children active, so a panel is switched off here.
		wPanel.SetActive(false);
		return wPanel;
	}

	static T Add<T>(GameObject target) where T : Component
	{
		return target.AddComponent<T>();
	}

	static tk2dSprite Sprite(string name, GameObject parent, string spriteName)
	{
		tk2dSprite wSprite = Add<tk2dSprite>(Make(name, parent));
		wSprite.SetSprite(spriteName);
		Add<Renderer>(wSprite.gameObject);
		return wSprite;
	}

	static BoxCollider Box(GameObject target, float width, float height, bool trigger, string tag)
	{
		// Box also sets the object's tag, so a later Box on the same object replaces it.
		BoxCollider wBox = Add<BoxCollider>(target);
		wBox.size = new Vector3(width, height, 1);
		wBox.isTrigger = trigger;
		target.tag = tag;
		return wBox;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel wLabel = Add<UILabel>(Make(name, parent));
		wLabel.text = text;
		return wLabel;
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string functionName)
	{
		// Clicking sends functionName to target; Program's tap command calls this OnClick.
		UIButtonMessage wButton = Add<UIButtonMessage>(Make(name, parent));
		wButton.target = target;
		wButton.functionName = functionName;
		return wButton.gameObject;
	}
}
