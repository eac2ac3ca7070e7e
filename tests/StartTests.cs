/*
 * Checks how the game starts: the first run copies the story data and each story's bundle and
 * progress into the save before home shows, and a later run skips that. Login on the test's game
 * server gives the user id, while an old version or a missing server gets a message. Progress,
 * story data and leave time are written and read back. Two tests damage or remove saved files
 * between plays of one GameRun, to see the copy go on past a failed bundle and a broken progress
 * file be replaced.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starting the game: the first-start copy, login on the game server, saving and reading back.
/// </summary>
public class StartTests
{
    [Fact]
    public void FirstStartCopiesTheFilesThenShowsHome()
    {
        using (GameRun run = new GameRun())
        {
            // Dump 0 is taken while the copy runs and shows the config panel on StoryData; by the
            // dump one second later the copy is done and home is up.
            string output = run.Play("show\nwait 1\nshow\n");
            Assert.Contains("label ConfigPanel/Label: StoryData", GameRun.Screen(output, 0));
            // Each of the twelve stories is logged with OK as it is copied.
            for (int i = 1; i < 13; i++)
                Assert.Contains("story_" + i + "  OK", output);
            string home = GameRun.Screen(output, 1);
            Assert.DoesNotContain("ConfigPanel", home);
            Assert.Contains("button HomePanel/Home/Grid/Item_12", home);
            Assert.Contains("label HomePanel/Home/Des/Info/Constellation: 白羊座", home);
            Assert.True(File.Exists(run.Saved("GameFiles/StoryData.txt")));
            Assert.True(File.Exists(run.Saved("GameAsset/story_12/Progress.txt")));
            Assert.True(File.Exists(run.Saved("GameAsset/story_12/data")));
        }
        using (GameRun run = new GameRun())
        {
            // A story bundle that fails to load is logged, and the copy goes on.
            run.Remove("GameAsset/story_5/data");
            string output = run.Play("wait 1\n");
            // The failure shows as err:, and no line carries Debug.LogError's [error] prefix.
            Assert.Contains("err:", output);
            Assert.DoesNotContain("[error]", output);
            // Story 6's progress file is there, so the copy went on past the failed story 5.
            Assert.True(File.Exists(run.Saved("GameAsset/story_6/Progress.txt")));
        }
    }

    [Fact]
    public void LaterStartSkipsTheCopy()
    {
        using (GameRun run = new GameRun())
        {
            // The first play copies; the second play on the same save must find the copy done.
            run.Play("wait 1\n");
            string output = run.Play("show\n");
            Assert.DoesNotContain("StoryData OK", output);
            Assert.DoesNotContain("ConfigPanel", GameRun.Screen(output));
        }
    }

    [Fact]
    public void LoginGivesTheUserIdOfTheServer()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play("wait 1\nclick HomePanel/BottomNav/Btn_Option\nshow\n");
            // 10001 is the user id the run's server hands out, and the absence of a message panel
            // means login raised no error.
            Assert.Contains("label HomePanel/Option/Info/ID: 用户ID:10001", GameRun.Screen(output));
            Assert.DoesNotContain("MsgPanel", GameRun.Screen(output));
        }
    }

    [Fact]
    public void AnOldVersionIsWarnedAndConfirmingQuits()
    {
        // The run is made with "2.0", above the 1.0 that the option page shows, so the game's
        // version is the old one here.
        using (GameRun run = new GameRun("2.0"))
        {
            string output = run.Play("wait 1\nshow\nclick MsgPanel/Content/btn_Confirm\nshow\n");
            string screen = GameRun.Screen(output);
            Assert.Contains("label MsgPanel/Content/Label: 当前版本过低，请更新", screen);
            // The warning has no close button, so confirming is the only way out.
            Assert.DoesNotContain("btn_Close", screen);
            // Only the first show produced a dump: the confirm quit the player before the second
            // show ran, and the output ends on its quit line.
            Assert.Single(Regex.Matches(output, @"\[screen\]"));
            Assert.EndsWith("[player] quit\n", output);
        }
    }

    [Fact]
    public void WithNoServerThePlayerIsTold()
    {
        using (GameRun run = new GameRun(serve: false))
        {
            // Without a server the message shows over home, and home's navigation is still there.
            string screen = GameRun.Screen(run.Play("wait 1\nshow\n"));
            Assert.Contains("label MsgPanel/Content/Label: 网络连接失败，请检查网络", screen);
            Assert.Contains("button HomePanel/BottomNav/Btn_Home", screen);
        }
    }

    [Fact]
    public void ProgressStoriesAndLeaveTimeAreSavedAndReadBack()
    {
        using (GameRun run = new GameRun())
        {
            // Choosing 11 and then the focus command writes the choice and the read step into
            // story 1's progress file and a leave time into the prefs.
            run.Play("wait 1\n" + GameRun.ToChoice + "click GamePanel/ChoosePanel/Btns/11\nfocus\n");
            Assert.Contains("\"11\":1", File.ReadAllText(run.Saved("GameAsset/story_1/Progress.txt")));
            Assert.Contains("\"1\":1", File.ReadAllText(run.Saved("GameAsset/story_1/Progress.txt")));
            Assert.Contains("LeaveTime\t", File.ReadAllText(run.Prefs));

            // A failed play on the same save adds one failure before the third start reads the
            // progress.
            run.Play("wait 1\n" + GameRun.Fail);
            string home = GameRun.Screen(run.Play("wait 1\nshow\n"));
            // Three of five buttons read, and one failure: 60% + 1%.
            Assert.Contains("label HomePanel/Home/Des/Info/Progress/Value: 61%", home);
        }
    }

    [Fact]
    public void ABrokenProgressFileIsCopiedAgainAndARestartAsked()
    {
        using (GameRun run = new GameRun())
        {
            // The first play copies a good progress file, kept in good to compare with afterwards.
            run.Play("wait 1\n");
            string progress = run.Saved("GameAsset/story_1/Progress.txt");
            string good = File.ReadAllText(progress);
            File.WriteAllText(progress, "{broken");
            // Entering story 1 reads the broken file; the message asks for a restart, and
            // confirming it quits the player.
            string output = run.Play("wait 1\n" + GameRun.Enter + "show\nclick MsgPanel/Content/btn_Confirm\nshow\n");
            Assert.Contains("label MsgPanel/Content/Label: 存档文件异常,重启游戏", GameRun.Screen(output));
            // The confirm quit the player, so the second show never made a dump.
            Assert.Single(Regex.Matches(output, @"\[screen\]"));
            // The broken file was replaced by the good copy again.
            Assert.Equal(good, File.ReadAllText(progress));
        }
    }
}
