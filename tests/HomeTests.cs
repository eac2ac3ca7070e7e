/*
 * Drives the game through scripted commands and checks the home screen's text dumps: the chicken
 * bar and its refill timer, which grid stories are locked and why, the CG picture behind the
 * favourite button, the bottom navigation and the option page's sound and music switches. Each
 * test makes a fresh GameRun, plays a script of clicks, waits and shows, and picks dumps out of
 * the output in the order the shows ran, counting from 0. Some tests edit the saved prefs or story
 * data between two plays of one run, so that the second start reads the changed files.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The home screen: chickens, the story grid, the CG picture, the bottom navigation and options.
/// </summary>
public class HomeTests
{
    /// <summary>
    /// Common prefix of the chosen story's info labels and buttons.
    /// </summary>
    const string Info = "HomePanel/Home/Des/Info/";

    [Fact]
    public void AChickenComesBackEachMinuteUntilFull()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play("wait 1\n" + GameRun.Enter + "click GamePanel/DialogPanel/Menu/btn_Pause\n" +
                "click GamePanel/PausePanel/btn_Home\nshow\nwait 61\nshow\n");
            // Entering a story spent one of seven chickens, so 6 / 7 = 0.857 is printed as 0.86,
            // and the timer counts down the first minute, so it reads 00:00:5x a few seconds in.
            string spent = GameRun.Screen(output, 0);
            Assert.Contains("bar HomePanel/Home/Top/PhyPower: 0.86", spent);
            Assert.Matches(@"label HomePanel/Home/Top/Time/Time: 00:00:5\d", spent);
            // After 61 more seconds the missing chicken is back, 7 / 7, and the timer shows Max
            // instead of counting.
            string full = GameRun.Screen(output, 1);
            Assert.Contains("bar HomePanel/Home/Top/PhyPower: 1", full);
            Assert.Contains("label HomePanel/Home/Top/Time/Time: Max", full);
        }
    }

    [Fact]
    public void LoginRefillsAChickenForEachMinuteAway()
    {
        using (GameRun run = new GameRun())
        {
            // The first play does the first-start copy, so the next play is a later start that
            // reads the prefs written here.
            run.Play("wait 1\n");
            // Three chickens and a leave time 2 min 5 s ago, in DateTime's default format: the two
            // whole minutes add two chickens and the 5 s add none, so 3 + 2 = 5 and the bar is 5 /
            // 7 = 0.71.
            File.WriteAllText(run.Prefs, "Chicken\t3\nLeaveTime\t" + DateTime.Now.AddMinutes(-2).AddSeconds(-5) + "\n");
            Assert.Contains("bar HomePanel/Home/Top/PhyPower: 0.71", GameRun.Screen(run.Play("wait 1\nshow\n")));
            // The refilled count is saved back, not only shown.
            Assert.Contains("Chicken\t5", File.ReadAllText(run.Prefs));
        }
    }

    [Fact]
    public void TheGridShowsWhatIsOpenAndTheChosenStory()
    {
        using (GameRun run = new GameRun())
        {
            string home = GameRun.Screen(run.Play("wait 1\nshow\n"));
            Assert.Contains("node HomePanel/Home/Grid/Item_1/Icon", home);
            Assert.DoesNotContain("Item_1/Lock", home);
            // On a fresh save only story 1 is open, and stories 2 to 12 each carry a lock.
            for (int i = 2; i < 13; i++)
                Assert.Contains("node HomePanel/Home/Grid/Item_" + i + "/Lock", home);
            // Story 1 starts chosen, at 0% progress, with its favourite locked because it is not
            // yet passed.
            Assert.Contains("label " + Info + "Progress/Value: 0%", home);
            Assert.Contains("label " + Info + "Constellation: 白羊座", home);
            Assert.Contains("label " + Info + "Des/Value: 热情的白羊在春天的第一天遇见了你。", home);
            Assert.Contains("node " + Info + "Btn_Favorite/Lock", home);
        }
    }

    [Fact]
    public void ALockedStorySaysWhy()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play("wait 1\nclick HomePanel/Home/Grid/Item_2\nshow\nclick HomePanel/Home/Grid/Item_4\nshow\n");
            Assert.Contains("label MsgPanel/Content/Label: 过关前一个剧情解锁", GameRun.Screen(output, 0));
            Assert.Contains("label MsgPanel/Content/Label: 过关前一个剧情解锁", GameRun.Screen(output, 1));
            // A tap on a locked story leaves the chosen story as it was.
            Assert.Contains("label " + Info + "Constellation: 白羊座", GameRun.Screen(output, 1));

            // Once story 3 is passed, a story not bought is sent to the store.
            JsonNode stories = JsonNode.Parse(File.ReadAllText(run.Saved("GameFiles/StoryData.txt")));
            // Index 2 of the story array is story 3, the one before story 4, so only the purchase
            // lock is left on story 4.
            stories[2]["isPass"] = true;
            File.WriteAllText(run.Saved("GameFiles/StoryData.txt"), stories.ToJsonString());
            output = run.Play("wait 1\nclick HomePanel/Home/Grid/Item_4\nshow\n");
            Assert.Contains("label MsgPanel/Content/Label: 到商店购买解锁", GameRun.Screen(output));
        }
    }

    [Fact]
    public void TheCgPictureShowsOnceTheStoryIsPassed()
    {
        using (GameRun run = new GameRun())
        {
            // A tap on a locked story leaves the passed story 1 chosen.
            string output = run.Play("wait 1\nclick " + Info + "Btn_Favorite\nshow\n" + GameRun.Win +
                "click GamePanel/GameResultPanel/Menu/btn_Quit\nclick HomePanel/Home/Grid/Item_3\nclick " + Info +
                "Btn_Favorite\nshow\n" +
                "click HomePanel/Home/Des/Picture/Btn_Back\nshow\n");
            // Dump 0 comes before the win: the favourite gives only the pass-first message, and no
            // picture opens.
            Assert.Contains("label MsgPanel/Content/Label: 过关后解锁", GameRun.Screen(output, 0));
            Assert.DoesNotContain("HomePanel/Home/Des/Picture", GameRun.Screen(output, 0));
            // Dump 1 follows the win on story 1 and a tap on Item_3: the favourite opens story 1's
            // CG in place of the info block.
            string picture = GameRun.Screen(output, 1);
            Assert.Contains("texture HomePanel/Home/Des/Picture: CG_1", picture);
            Assert.DoesNotContain(Info, picture);
            // Btn_Back closes the picture and brings the same story's info back.
            string back = GameRun.Screen(output, 2);
            Assert.DoesNotContain("HomePanel/Home/Des/Picture", back);
            Assert.Contains("label " + Info + "Constellation: 白羊座", back);
        }
    }

    [Fact]
    public void TheBottomNavigationSwitchesPages()
    {
        using (GameRun run = new GameRun())
        {
            string output = run.Play("wait 1\nclick HomePanel/BottomNav/Btn_Store\nshow\nclick HomePanel/BottomNav/Btn_Option\nshow\n" +
                "click HomePanel/BottomNav/Btn_Home\nshow\n");
            // Each page switch hides the page before it, checked by the absence of that page's
            // paths.
            string store = GameRun.Screen(output, 0);
            Assert.Contains("button HomePanel/Store/Grid/Item_0", store);
            Assert.DoesNotContain("HomePanel/Home/", store);
            string option = GameRun.Screen(output, 1);
            Assert.Contains("label HomePanel/Option/Info/Version: 游戏版本:1.0", option);
            Assert.DoesNotContain("HomePanel/Store/", option);
            string home = GameRun.Screen(output, 2);
            Assert.Contains("button HomePanel/Home/Grid/Item_1", home);
            Assert.DoesNotContain("HomePanel/Option/", home);
        }
    }

    [Fact]
    public void OptionShowsTheDeviceAndTurnsSoundAndMusicOffAndOn()
    {
        using (GameRun run = new GameRun())
        {
            // Paths of the sound and music switches; each On/Off button gains an Off child while
            // its channel is off, and a click on that Off button turns the channel on again.
            const string system = "click HomePanel/Option/System/";
            string output = run.Play("wait 1\nclick HomePanel/BottomNav/Btn_Option\nshow\n" + system + "Sound/Btn_OnOff\n" +
                system + "Music/Btn_OnOff\nshow\n" + system + "Sound/Btn_OnOff/Off\n" + system + "Music/Btn_OnOff/Off\nshow\n");
            // The device id comes from the same SystemInfo code in this test process as in the
            // player, and on one machine both give the same value, so the two can be compared.
            string on = GameRun.Screen(output, 0);
            Assert.Contains("label HomePanel/Option/Info/DeviceID: 设备号:" + SystemInfo.deviceUniqueIdentifier, on);
            // With both switches on, music_main plays unmuted and the sound channel's line, -, has
            // no muted mark.
            Assert.Contains("audio music_main playing\n", on);
            Assert.Contains("audio -\n", on);
            Assert.DoesNotContain("Btn_OnOff/Off", on);
            // Dump 1 follows one click on each switch: both channels print muted, and the Off
            // buttons show.
            string off = GameRun.Screen(output, 1);
            Assert.Contains("audio music_main playing muted\n", off);
            Assert.Contains("audio - muted\n", off);
            Assert.Contains("button HomePanel/Option/System/Music/Btn_OnOff/Off", off);
            // Dump 2 follows the clicks on the Off buttons: both channels are unmuted, and the Off
            // buttons are gone.
            string back = GameRun.Screen(output, 2);
            Assert.DoesNotContain("muted", back);
            Assert.DoesNotContain("Btn_OnOff/Off", back);
        }
    }
}
