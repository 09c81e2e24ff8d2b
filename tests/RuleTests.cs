/*
 * Pins the edge cases under the jobs: counting and capping the score, removing far floors, the
 * bomb and the ghost's pull and speed, the saved bests, the review and achievement marks, class
 * boundaries, pause limits, ranking failures, sign-in callbacks and the device language. Each test
 * drives the game through GameTest's helpers and checks state, save fields or exact printed lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, each case crossing a branch of its own.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Forces the score, opens the result and taps retry, so each call is one finished result and
    /// leaves a new run in play.
    /// </summary>
    void Result(int score)
    {
        GameController.Score = score;
        GameUI.Instance.PressResult();
        Tap("retry");
    }

    /// <summary>
    /// Counts whole printed lines equal to the text, so that a repeated unlock or review is caught
    /// where Contains would not see it.
    /// </summary>
    int Count(string text)
    {
        return Printed.Split('\n').Count(l => l == text);
    }

    [Fact]
    public void AFloorCountsOnceTheScoreStopsAt9999FarFloorsGoAndCagesComeWithThePattern()
    {
        Play();
        Until(() => GameController.Score == 1);
        // Thirty more frames after the first floor must not add to the score, so each floor counts
        // once.
        Frames(30);
        Assert.Equal(1, GameController.Score);

        GameObject first = FloorFactory.Instance.Floors[0];
        // Moving the dwarf 3500 units down leaves the first row so far behind that within one
        // frame it is destroyed and also taken out of Floors.
        Dwarf.transform.position += Vector3.down * 3500;
        Frames(1);
        Assert.True(first == null);
        Assert.DoesNotContain(first, FloorFactory.Instance.Floors);
        Frames(20);
        // Within 20 more frames, new rows must include a cage (Ori).
        Assert.NotNull(FloorFactory.Instance.GetComponentInChildren<Ori>());

        // Passing a floor at 9999 leaves the label at 9999, so the score stops there.
        GameController.Score = 9999;
        Dwarf.DownFloor();
        Assert.Equal("9999", GameUI.Instance.GoldValue.text);
    }

    [Fact]
    public void ABombStunsTheGhostOnceThenAShadowIsTakenLastFirst()
    {
        Play();
        Until(() => Dwarf.rigidbody.velocity.y == 0);
        Drop(FloorFactory.Instance.Items[2]);
        // The bomb stuns the ghost once and is used up. BombCount is still 1 after the ghost then
        // catches shadow 3, the last one, which shows the shadows go last first.
        Until(() => Thorn.Instance.Monzetsu);
        Assert.Equal(1, GameController.BombCount);
        Assert.False(Dwarf.IsBomb);
        Assert.True(Thorn.Instance.Kemuri.activeSelf);
        Assert.Contains("sound SE_BOMB", Printed);
        Until(() => Dwarf.Shadows[3].IsCatch);
        Assert.Equal(1, GameController.BombCount);
        Until(() => !Dwarf.Shadows[3].renderer.enabled);
        Assert.Equal(3, ShadowsLeft);
    }

    [Fact]
    public void TheGhostIsPulledBackAndSpeedsUpWithTheScore()
    {
        Play();
        Thorn ghost = Thorn.Instance;
        // The ghost placed 1000 units above must be pulled back to 390–410 above within one frame.
        ghost.transform.position = Dwarf.transform.position + Vector3.up * 1000;
        Frames(1);
        Assert.InRange(ghost.transform.position.y - Dwarf.transform.position.y, 390, 410);

        GameController.Score = 270;
        // At score 270 the speed keeps climbing past MaxSpeed, ending 0.3–0.52 above it after 20
        // frames.
        ghost.GameSpeed = ghost.MaxSpeed;
        Frames(20);
        Assert.InRange(ghost.GameSpeed, ghost.MaxSpeed + 0.3f, ghost.MaxSpeed + 0.52f);
    }

    [Fact]
    public void ResultKeepsTheBestsAndTotalsAndCountsTo101()
    {
        // A result of 30 against a best of 50 sets no record but still lifts the local best to 30
        // and the total from 100 to 130, while the count goes from 100 to 101. A further result of
        // 10 keeps the count at 101 and the local best at 30.
        CustomSaveData.save_field.highScore = 50;
        CustomSaveData.save_field.totalHighScore = 100;
        CustomSaveData.save_field.resultCount = 100;
        Play();
        GameController.Score = 30;
        GameUI.Instance.PressResult();
        Assert.False(GameController.Instance.ResultPanel.GetComponent<UIResultClear>().NewRecord.activeSelf);
        Assert.Equal(50, CustomSaveData.save_field.highScore);
        Assert.Equal(30, CustomSaveData.save_field.localHighScore);
        Assert.Equal(130, CustomSaveData.save_field.totalHighScore);
        Assert.Equal(101, CustomSaveData.save_field.resultCount);
        Tap("retry");
        Result(10);
        Assert.Equal(101, CustomSaveData.save_field.resultCount);
        Assert.Equal(30, CustomSaveData.save_field.localHighScore);
    }

    [Fact]
    public void TheReviewOpensOnTheThirdResultOfFiveOrMoreOnly()
    {
        Play();
        // Scores 5, 6 and 7 are the first three results of 5 or more (4 does not count), so the
        // review opens on 7 and not again on 8.
        foreach (int score in new[] { 5, 4, 6 })
        {
            Result(score);
        }
        Assert.Equal(0, Count("store review page opened"));
        Result(7);
        Assert.Equal(1, Count("store review page opened"));
        Result(8);
        Assert.Equal(1, Count("store review page opened"));
    }

    [Fact]
    public void AchievementsUnlockOnlyAtTheirMarksAndFlags()
    {
        Play();
        // With only EnemyFlag set, 199 unlocks NO_THORN_100 but not HIGHSCORE_200. With both flags
        // set, 200 unlocks HIGHSCORE_200 but not NO_ENEMY_200, and NO_THORN_100 is not printed a
        // second time.
        GameController.EnemyFlag = true;
        GameController.Score = 199;
        GameUI.Instance.PressResult();
        Frames(1);
        Assert.Contains("achievement unlocked ACHIEVEMENT_ID_NO_THORN_100", Printed);
        Assert.DoesNotContain("HIGHSCORE_200", Printed);
        Tap("retry");
        GameController.EnemyFlag = true;
        GameController.ThornFlag = true;
        Result(200);
        Frames(1);
        Assert.Contains("achievement unlocked ACHIEVEMENT_ID_HIGHSCORE_200", Printed);
        Assert.DoesNotContain("NO_ENEMY_200", Printed);
        Assert.Equal(1, Count("achievement unlocked ACHIEVEMENT_ID_NO_THORN_100"));
    }

    [Fact]
    public void TheClassIsTheFirstWhoseScoreIsReachedElseTheLast()
    {
        Func<Message.Game_msg, string> text = App.UI.GetGameMessage;
        // 49 and 50 sit either side of the first class mark, and 20000, beyond every mark, gives
        // the last class.
        Assert.Equal(text(Message.Game_msg.CLASS_0), GameController.Instance.GetClassList(49));
        Assert.Equal(text(Message.Game_msg.CLASS_1), GameController.Instance.GetClassList(50));
        Assert.Equal(text(Message.Game_msg.CLASS_4), GameController.Instance.GetClassList(20000));
    }

    [Fact]
    public void PauseOnlyFromPlayAndResumeReturnsToTheStateBefore()
    {
        Tap("start");
        // On the first run start stops in WAIT behind the how-to, where PressPause changes
        // nothing. ApplyPause forces a pause, and resume returns to WAIT rather than INIT.
        GameUI.Instance.PressPause();
        Assert.Equal(GameController.STATE.WAIT, GameState);
        GameController.Instance.ApplyPause();
        Tap("resume");
        Assert.Equal(GameController.STATE.WAIT, GameState);
    }

    [Fact]
    public void RankingFailsWhenRefusedOrDownAndKeepsTheLocalBest()
    {
        string url = Property.ApiUrl;
        CustomSaveData.save_field.localHighScore = 9;
        // A "missing/" path on the server is refused and leaves the list empty; a free port with
        // no listener stands for a server that is down.
        Property.ApiUrl = url + "missing/";
        Tap("ranking");
        Until(() => !GameController.RankingFlag);
        Assert.False(App.Ranking.IsSendSuccess);
        Assert.Equal("", App.UI.Ranking.RankingList.text);

        Property.ApiUrl = "http://127.0.0.1:" + RankingServer.FreePort() + "/";
        Tap("back");
        Tap("ranking");
        Until(() => !GameController.RankingFlag);
        Assert.False(App.Ranking.IsSendSuccess);
        Tap("back");
        Play();
        GameUI.Instance.PressResult();
        Tap("title");
        // After failed sends, a result of 0 leaves the local best at 9; after a successful send,
        // the next result leaves it at 0.
        Assert.Equal(9, CustomSaveData.save_field.localHighScore);

        Property.ApiUrl = url;
        Tap("ranking");
        Until(() => !GameController.RankingFlag);
        Tap("back");
        Play();
        GameUI.Instance.PressResult();
        Tap("title");
        Assert.Equal(0, CustomSaveData.save_field.localHighScore);
    }

    [Fact]
    public void TheLoginCallbackFiresOnceAndUnlocksGoThroughGooglePlus()
    {
        int calls = 0;
        GooglePlusService.GetInstance().Login(ok => calls++);
        Frames(2);
        // A second authentication message through the receiver must not fire the login callback
        // again.
        GameCenterReceiver.GetInstance().SendMessage("onAuthenticateFinishedWithResult", "1");
        Assert.Equal(1, calls);

        // An unlock at 50 percent prints nothing, and only 100 percent unlocks.
        GooglePlayGameService.GetInstance().UnlockAchievement("HALF", 50f);
        GooglePlayGameService.GetInstance().UnlockAchievement("FULL", 100f);
        Assert.DoesNotContain("HALF", Printed);
        Assert.Contains("achievement unlocked FULL", Printed);
    }

    [Fact]
    public void TheHowToIsInJapaneseOnAJapaneseDevice()
    {
        Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
        Tap("start");
        Frames(1);
        // LANG is process-wide, so it is set back before the asserts and later tests still get
        // English.
        Environment.SetEnvironmentVariable("LANG", "C.UTF-8");
        Assert.NotNull(GameObject.Find("HowToJapanese"));
        Assert.Null(GameObject.Find("HowToEnglish"));
    }
}
