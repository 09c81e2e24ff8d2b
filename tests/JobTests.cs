/*
 * Drives each job of the game through GameTest's helpers: it taps named buttons, holds keys or
 * touches, and steps or waits out frames, then checks the scene, the save data and the lines
 * printed to the captured console, such as "sound …", "open URL …" or "achievement unlocked …".
 * Because every test starts from the same reset engine and seed, fixed frame counts such as
 * Frames(6) or Frames(95) give the same positions on each run. The ranking test reaches the
 * loopback server through Property.ApiUrl, and Until sleeps between frames while a request is out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, driven as the host drives it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartOpensTheMenuWithTheSaveAndTheFacebookLink()
    {
        Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
        Assert.True(App.UI.Menu.gameObject.activeSelf);
        Assert.Equal(App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE), Facebook.LinkName);
        Assert.Contains(Property.BundleIdentifier, Facebook.LinkURL);

        // Save writes the static save_field. Swapping in a blank SaveField and rebuilding the
        // engine and scene means the values checked below can only come back from what was saved.
        CustomSaveData.save_field.highScore = 42;
        CustomSaveData.Save();
        CustomSaveData.save_field = new CustomSaveData.SaveField();
        Engine.Reset();
        GameScene.Load();
        Frames(2);
        Assert.Equal(42, CustomSaveData.save_field.highScore);
        // totalHighScore was never set before the save, yet it is expected to read the saved best
        // after the reload.
        Assert.Equal(42, CustomSaveData.save_field.totalHighScore);
    }

    [Fact]
    public void StartShowsTheHowToOnTheFirstRunOnly()
    {
        // A fresh run with empty PlayerPrefs counts as the first, so start stops in WAIT behind
        // the English how-to, and only closing it moves play to INIT.
        Tap("start");
        Assert.Equal(ApplicationManager.STATE.GAME, App.State.CurrentStateNo);
        Assert.Equal(GameController.STATE.WAIT, GameState);
        Assert.NotNull(GameObject.Find("HowToEnglish"));
        Assert.Null(GameObject.Find("HowToJapanese"));
        Tap("howto-close");
        Assert.Equal(GameController.STATE.INIT, GameState);
        Assert.False(App.UI.HowTo.gameObject.activeSelf);

        // Pause, title and start give a second run in the same test; the how-to is not shown
        // again, so play begins in INIT at once.
        Tap("pause");
        Tap("title");
        Tap("start");
        Assert.Equal(GameController.STATE.INIT, GameState);
        Assert.False(App.UI.HowTo.gameObject.activeSelf);
    }

    [Fact]
    public void PlaySteersFallsAndScoresEachFloorPassed()
    {
        Play();
        float x = Dwarf.transform.position.x;
        // Six frames of the held right arrow move the dwarf 30 units, 5 per frame; a touch at
        // screen x 100 for six frames brings it back the same 30. The last argument of
        // Assert.Equal rounds both values to one decimal place.
        Input.Hold(KeyCode.RightArrow, true);
        Frames(6);
        Input.Hold(KeyCode.RightArrow, false);
        Assert.Equal(x + 30, Dwarf.transform.position.x, 1);
        Input.Touch(true, 100);
        Frames(6);
        Input.Touch(false, 100);
        Assert.Equal(x, Dwarf.transform.position.x, 1);

        // A zero vertical speed means the dwarf has landed, so each floor passed is counted while
        // it falls and before the next one is steered for.
        Until(() => GameController.Score == 1);
        Until(() => Dwarf.rigidbody.velocity.y == 0);
        Input.Hold(KeyCode.LeftArrow, true);
        Until(() => GameController.Score == 2);
        Input.Hold(KeyCode.LeftArrow, false);
        Until(() => Dwarf.rigidbody.velocity.y == 0);
        Frames(1);
        Assert.Equal("2", GameUI.Instance.GoldValue.text);
        Assert.Contains("sound SE_STEP", Printed);
        // The floor factory must already have built rows more than 800 units below the dwarf, and
        // the camera (SmoothFlow) must sit 100 below it.
        Assert.True(FloorFactory.Instance.LastY < Dwarf.transform.position.y - 800);
        Assert.Equal(Dwarf.transform.position.y - 100, SmoothFlow.Instance.transform.position.y, 1);
    }

    [Fact]
    public void ItemsCoinsAndCagesActWhenTouched()
    {
        Play();
        // The items are dropped onto the dwarf only once it stands on a floor. Items[1] makes it
        // super, and Items[2] arms a bomb that puts one child in BombBag.
        Until(() => Dwarf.rigidbody.velocity.y == 0);
        FloorFactory factory = FloorFactory.Instance;
        Assert.NotNull(factory.GetComponentInChildren<Gold>());
        Drop(factory.Items[1]);
        Frames(1);
        Assert.True(Dwarf.IsSuper);
        Drop(factory.Items[2]);
        Frames(1);
        Assert.True(Dwarf.IsBomb);
        Assert.Equal(1, Dwarf.BombBag.childCount);
        GameObject gold = Drop(factory.GoldPrefab);
        Frames(1);
        // Unity's overloaded == reports a destroyed object as null, which is how the collected
        // coin shows it was removed.
        Assert.True(gold == null);
        Assert.Contains("sound SE_GOLD", Printed);

        // Hiding shadow 3 first gives the cage (Ori) something to recover, bringing the count back
        // to 4.
        Dwarf.Shadows[3].renderer.enabled = false;
        Drop(factory.OriPrefab);
        Frames(1);
        Assert.Equal(4, ShadowsLeft);
        Assert.Contains("sound SE_RECOVER", Printed);

        int score = GameController.Score;
        Drop(factory.Items[0]);
        Frames(1);
        // The pickaxe, Items[0], turns the dwarf's collider into a trigger and shows the
        // Tsuruhashi object; over the next 20 frames the score must rise.
        Assert.True(Dwarf.collider.isTrigger);
        Assert.True(Dwarf.Tsuruhashi.activeSelf);
        Frames(20);
        Assert.Contains("sound SE_PICKAXE", Printed);
        Assert.True(GameController.Score > score);
    }

    [Fact]
    public void EnemiesMoveAndAHitStunsTheDwarf()
    {
        Play();
        GameObject row = FloorFactory.Instance.Floors[3];
        // CreateEnemy is sent with 1 to the fourth row. The walker it makes must change x within
        // three frames, and a clone of EnemyPrefabs[2] must reach negative x in the same time.
        row.SendMessage("CreateEnemy", 1);
        Frames(1);
        Enemy walker = row.GetComponentInChildren<Enemy>();
        float x = walker.transform.position.x;
        Frames(3);
        Assert.NotEqual(x, walker.transform.position.x);
        Enemy patroller = (Enemy)Object.Instantiate(FloorFactory.Instance.EnemyPrefabs[2]);
        Frames(3);
        Assert.True(patroller.transform.position.x < 0);

        Until(() => Dwarf.rigidbody.velocity.y == 0);
        // Moving the walker onto the landed dwarf stuns it (Wait) and plays SE_FREEZE. The walker
        // is gone within 15 frames and the stun within a further 30.
        walker.transform.position = Dwarf.transform.position;
        Frames(1);
        Assert.True(Dwarf.Wait);
        Assert.Contains("sound SE_FREEZE", Printed);
        Frames(15);
        Assert.True(walker == null);
        Frames(30);
        Assert.False(Dwarf.Wait);
    }

    [Fact]
    public void TheGhostTakesTheShadowsThenCatchesTheDwarf()
    {
        // Losing the first shadow, 4 down to 3, plays SE_CAUGHT but keeps play in INIT; the run
        // only ends once every shadow is taken.
        Play();
        Until(() => ShadowsLeft == 3);
        Assert.Contains("sound SE_CAUGHT", Printed);
        Assert.Equal(GameController.STATE.INIT, GameState);
        GameOver();
        Assert.Equal(0, ShadowsLeft);
        Assert.Contains("sound SE_GAMEOVER", Printed);
        Assert.NotNull(GameController.Instance.ResultPanel);
    }

    [Fact]
    public void ResultSavesTheBestAndShowsTheClassAndUnlocksAchievements()
    {
        Play();
        // Forcing the score to 60 before the result gives CLASS_1, a new record and a saved
        // highScore of 60, read straight from PlayerPrefs. Two frames later only the 50 mark is
        // unlocked, because 60 is short of 100.
        GameController.Score = 60;
        GameUI.Instance.PressResult();
        UIResultClear result = GameController.Instance.ResultPanel.GetComponent<UIResultClear>();
        Assert.Equal("60", result.Score.text);
        Assert.Equal(App.UI.GetGameMessage(Message.Game_msg.CLASS_1), result.ClassName.text);
        Assert.Equal("60", result.Best.text);
        Assert.True(result.NewRecord.activeSelf);
        Assert.Equal(60, SaveData.Load<CustomSaveData.SaveField>().highScore);
        Frames(2);
        Assert.Contains("achievement unlocked ACHIEVEMENT_ID_HIGHSCORE_50", Printed);
        Assert.DoesNotContain("HIGHSCORE_100", Printed);
        Assert.Contains("sound RESULT_BGM", Printed);
    }

    [Fact]
    public void PauseStopsPlayAndResumesWhereItWas()
    {
        Play();
        // While paused, ten frames leave the dwarf exactly where it was. Resume must bring
        // Time.timeScale back to 1, and Escape toggles pause both ways.
        Tap("pause");
        Assert.Equal(GameController.STATE.PAUSE, GameState);
        Vector3 at = Dwarf.transform.position;
        Frames(10);
        Assert.Equal(at, Dwarf.transform.position);
        Tap("resume");
        Assert.Equal(GameController.STATE.INIT, GameState);
        Assert.Equal(1, Time.timeScale);

        Input.Press(KeyCode.Escape);
        Frames(1);
        Assert.Equal(GameController.STATE.PAUSE, GameState);
        Input.Press(KeyCode.Escape);
        Frames(1);
        Assert.Equal(GameController.STATE.INIT, GameState);
    }

    [Fact]
    public void RetryAndTitleFromThePauseMenuAndTheResult()
    {
        Play();
        Until(() => GameController.Score > 0);
        Tap("pause");
        // Retry from the pause menu restarts at score "0" with the menu hidden. Retry from the
        // result destroys the result panel, and title from the result returns to the menu after
        // showing ads.
        Tap("retry");
        Assert.Equal(GameController.STATE.INIT, GameState);
        Assert.Equal("0", GameUI.Instance.GoldValue.text);
        Assert.False(App.UI.PauseMenu.gameObject.activeSelf);

        GameUI.Instance.PressResult();
        GameObject panel = GameController.Instance.ResultPanel;
        Tap("retry");
        Assert.Equal(GameController.STATE.INIT, GameState);
        Assert.True(panel == null);

        GameUI.Instance.PressResult();
        Tap("title");
        Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
        Assert.Contains("ads shown", Printed);
    }

    [Fact]
    public void SharesOpenEachServiceFromTheMenuAndWithTheScore()
    {
        foreach (string button in new[] { "twitter", "line", "gplus", "facebook" })
        {
            Tap(button);
        }
        // Each of the four menu buttons prints one "open URL" line in tap order, so the index of
        // each line matches its button.
        string[] opened = Printed.Split('\n').Where(l => l.StartsWith("open URL")).ToArray();
        Assert.Equal(4, opened.Length);
        Assert.StartsWith("open URL https://twitter.com/intent/tweet?text=", opened[0]);
        Assert.Contains("line.me", opened[1]);
        Assert.Contains("plus.google.com", opened[2]);
        Assert.Contains("facebook.com/dialog/feed", opened[3]);

        Play();
        GameController.Score = 37;
        GameUI.Instance.PressResult();
        Tap("twitter");
        // Shared from the result, the tweet URL carries the score, here 37.
        Assert.Contains("37", Printed.Split('\n').Last(l => l.StartsWith("open URL")));
    }

    [Fact]
    public void RankingSendsTheBestAndListsTheServersScores()
    {
        // Both bests are set to 12 so that the score sent and the one listed agree; the server's
        // first row must read "1. 12" plus the unit text.
        CustomSaveData.save_field.highScore = 12;
        CustomSaveData.save_field.localHighScore = 12;
        Tap("ranking");
        Until(() => !GameController.RankingFlag);
        string unit = App.UI.GetGameMessage(Message.Game_msg.UNIT);
        Assert.True(App.Ranking.IsSendSuccess);
        Assert.StartsWith("1. 12" + unit, App.UI.Ranking.RankingList.text);
        Assert.Equal("12" + unit, App.UI.Ranking.MyHighScore.text);
        Tap("back");
        Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
    }

    [Fact]
    public void FortunePageOpensInTheWebViewAndItsLinksInTheBrowser()
    {
        Tap("fortune");
        WebViewObject view = Object.FindObjectOfType<WebViewObject>();
        // The fortune page URL is built from ApiUrl with the language, version, bundle id,
        // orientation and market. The four margins are checked in left, top, right, bottom order.
        Assert.Equal(Property.ApiUrl + "ads/fortune?lang=en_US&version=2&app=" + Property.BundleIdentifier + "&window=portrait&market=google", view.Url);
        Assert.Equal(new[] { 108, 288, 108, 288 }, new[] { view.MarginLeft, view.MarginTop, view.MarginRight, view.MarginBottom });
        // "close" from the page opens nothing, while a plain URL opens once in the browser;
        // Assert.Single proves it was exactly one open.
        view.CallFromJS("close");
        view.CallFromJS("http://example.com/luck");
        Assert.Single(Printed.Split('\n'), l => l.StartsWith("open URL"));
        Assert.Contains("open URL http://example.com/luck", Printed);
        Tap("back");
        Assert.Equal(ApplicationManager.STATE.MENU, App.State.CurrentStateNo);
        Assert.True(view == null);
    }

    [Fact]
    public void GooglePlayCallsAnswerThroughTheReceiver()
    {
        GooglePlusService service = GooglePlusService.GetInstance();
        int calls = 0;
        // A success adds 1 and a failure adds 100, so a total of 1 after two frames proves exactly
        // one successful callback.
        service.Login(ok => calls += ok ? 1 : 100);
        Frames(2);
        Assert.Equal(1, calls);
        Assert.True(service.IsSignedIn());
        Assert.Equal("com.google", service.GetGoogleAccounts().Single().type);
        AchievementStatus status = null;
        service.UnlockAchievement("ACHIEVEMENT_X", s => status = s);
        Frames(2);
        Assert.True(status.unlocked);
        Assert.Equal("ACHIEVEMENT_X", status.id);
        service.Logout();
        Assert.False(service.IsSignedIn());

        GameCenterReceiver.GetInstance().ReviewAchievementUnlock();
        // The receiver's review unlock prints an unlock for its own fixed achievement id.
        Assert.Contains("achievement unlocked CgkIjY_P05wIEAIQBA", Printed);
    }

    [Fact]
    public void PublicCallsShowTapRunTheIntroAndTrackTheApp()
    {
        Play();
        GameUI.Instance.ShowTap();
        Assert.True(GameUI.Instance.Tap.activeSelf);
        // The tap hint shown by ShowTap must hide itself within 95 frames.
        Frames(95);
        Assert.False(GameUI.Instance.Tap.activeSelf);

        GameController.Instance.ChangeState(GameController.STATE.WAIT);
        // Setting WAIT and running the dwarf's start effect must bring play back to INIT within
        // 200 frames.
        Dwarf.StartCoroutine(Dwarf.StartEffect());
        Until(() => GameState == GameController.STATE.INIT, 200);

        // Broadcasting a resume (pause false) logs a page view, and quitting prints that the child
        // processes ended.
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Contains("page view /G/0", Printed);
        Engine.Broadcast("OnApplicationQuit");
        Assert.Contains("child processes ended", Printed);
    }
}
