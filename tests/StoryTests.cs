/*
 * Plays story 1, and story 2 in one test, through GameRun scripts and checks the game screen's
 * dumps: what each step shows, how choices and their scores pick the next branch, the result
 * screens and what they save, the pause and result menus, fast forward over read steps, the debug
 * panel and the tap effect. Bubbles pulls the text of every dialog bubble out of a dump in printed
 * order, so a test can count bubbles or read the latest one. The GameRun command strings Enter,
 * Tap, ToChoice, Win and Fail are joined with clicks, waits and shows, and each run.Play starts
 * the player again on the same save.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Playing a story: entering it, its steps, choices and score branches, its ends, the menus,
/// fast forward, debug mode and the tap effect.
/// </summary>
public class StoryTests
{
    const string Dialog = "GamePanel/DialogPanel/";
    /// <summary>
    /// Every bubble is a clone of the same source item, so all of them share this path and only
    /// their order tells them apart.
    /// </summary>
    const string Bubble = Dialog + "DialogArea/SourceItem(Clone)/";

    static string[] Bubbles(string screen)
    {
        // Group 1 takes the rest of each label line, the bubble's text, and the matches keep the
        // dump's order.
        return Regex.Matches(screen, "label " + Regex.Escape(Bubble) + "Label: (.*)").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void EnteringAStorySpendsAChickenAndShowsItsFirstStep()
    {
        using (GameRun run = new GameRun())
        {
            // Enters story 1 and dumps its first step.
            string screen = GameRun.Screen(run.Play("wait 1\n" + GameRun.Enter + "show\n"));
            // A fresh save holds 7 chickens, and entering leaves 6.
            Assert.Contains("Chicken\t6", File.ReadAllText(run.Prefs));
            // The game panel replaces home, and the loading panel, the debug panel and the
            // back-flow button are all absent outside debug mode.
            Assert.DoesNotContain("HomePanel", screen);
            Assert.DoesNotContain("LoadPanel", screen);
            Assert.DoesNotContain("DebugPanel", screen);
            Assert.DoesNotContain("btn_BackFlow", screen);
            // The first step shows one bubble, background bg_1, music mu_1 and role 1 with face 1.
            Assert.Equal(new[] { "今天是春分，白羊在街角等你。" }, Bubbles(screen));
            Assert.Contains("texture " + Dialog + "View/BG: bg_1", screen);
            Assert.Contains("audio mu_1 playing", screen);
            Assert.Contains("sprite " + Dialog + "View/RoleContainer/Role_1(Clone)/curFace: 1", screen);
        }
        using (GameRun run = new GameRun())
        {
            // Without the public bundle the story's own assets still load.
            run.Remove("GameAsset/public/asset");
            // The public bundle's failure is only logged; the story's own bundle still loads, and
            // the story starts.
            string output = run.Play("wait 1\n" + GameRun.Enter);
            Assert.Contains("公共资源加载失败", output);
            Assert.Contains("私有资源加载成功", output);
        }
    }

    [Fact]
    public void TapsAreIgnoredUntilTheGateOpens()
    {
        using (GameRun run = new GameRun())
        {
            // Loading takes frames of the tap's half second, and the gate then stays shut 0.35 s.
            string output = run.Play("wait 1\nclick HomePanel/Home/Des/Info/Btn_Enter\n" + GameRun.Tap + "show\n" + GameRun.Tap + "show\n");
            // The first tap fell while the gate was shut, so dump 0 still has one bubble; the
            // second tap adds the second bubble.
            Assert.Single(Bubbles(GameRun.Screen(output, 0)));
            Assert.Equal(2, Bubbles(GameRun.Screen(output, 1)).Length);
        }
    }

    [Fact]
    public void WithNoChickenLeftNothingStarts()
    {
        using (GameRun run = new GameRun())
        {
            run.Play("wait 1\n");
            File.WriteAllText(run.Prefs, "Chicken\t0\nLeaveTime\t" + DateTime.Now + "\n");
            string screen = GameRun.Screen(run.Play("wait 1\n" + GameRun.Enter + "show\n"));
            Assert.Contains("label MsgPanel/Content/Label: 鸡腿不足，请稍后再来", screen);
            Assert.DoesNotContain(Dialog, screen);
            Assert.Contains("Chicken\t0", File.ReadAllText(run.Prefs));
        }
    }

    [Fact]
    public void TapsShowBackgroundMusicRolesWidgetAndBubbles()
    {
        using (GameRun run = new GameRun())
        {
            // Two taps past the first step, with a dump after each.
            string output = run.Play("wait 1\n" + GameRun.Enter + GameRun.Tap + "show\n" + GameRun.Tap + "show\n");
            // Step 2 sets background bg_2, loops mu_2, plays mu_3 once, shows widget wi_1 and
            // places role 2 at (336, 96, 0).
            string second = GameRun.Screen(output, 0);
            Assert.Contains("texture " + Dialog + "View/BG: bg_2", second);
            Assert.Contains("audio mu_2 playing", second);
            Assert.Contains("once mu_3", second);
            Assert.Contains("texture " + Dialog + "View/Widget/Widget: wi_1", second);
            Assert.Contains("node " + Dialog + "View/RoleContainer/Role_2(Clone) at (336, 96, 0)", second);
            // The speaker's arrow stands at 80% of where the speaker stands.
            Assert.Contains("sprite " + Bubble + "Arrow:  at (268.8, -2, 0)", second);
            Assert.Equal(2, Bubbles(second).Length);
            // Step 3 moves role 1 to (100, 100, 100), clears the widget and adds a third bubble.
            string third = GameRun.Screen(output, 1);
            Assert.Contains("node " + Dialog + "View/RoleContainer/Role_1(Clone) at (100, 100, 100)", third);
            Assert.DoesNotContain("View/Widget/Widget", third);
            Assert.Equal("她转身离开，只剩下我们两个人。", Bubbles(third).Last());
            // The second line wraps: its two-line bubble stands 90 above the one before, a one-line bubble 80.
            var rows = Regex.Matches(third, Regex.Escape("sprite " + Dialog + "DialogArea/SourceItem(Clone):  at (-200, ") + @"(\d+)").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "80", "170", "250" }, rows.ToArray());
        }
    }

    [Fact]
    public void AChoiceShowsItsButtonsInDistinctSlotsAndPlaysItsEffect()
    {
        using (GameRun run = new GameRun())
        {
            // ToChoice plays to the first choice; dump 0 shows its three buttons, and dump 1
            // follows choosing 11.
            string output = run.Play("wait 1\n" + GameRun.ToChoice + "show\nclick GamePanel/ChoosePanel/Btns/11\nshow\n");
            string choice = GameRun.Screen(output, 0);
            // The y of buttons 11 to 13, whichever slot each of them got.
            var slots = Regex.Matches(choice, @"button GamePanel/ChoosePanel/Btns/1[123] at \(0, (-?\d+), 0\)").Select(m => m.Groups[1].Value);
            // Sorting removes the order of the buttons from the check, so it only asks that the
            // three y values are the three distinct slots.
            Assert.Equal(new[] { "-140", "-70", "0" }, slots.OrderBy(s => s).ToArray());
            Assert.Contains("label GamePanel/ChoosePanel/Btns/13/Label: 问她在等谁", choice);
            string after = GameRun.Screen(output, 1);
            Assert.DoesNotContain("ChoosePanel", after);
            // Choice 11 closes the panel, shows the great effect at (0, 0.3, 0) with its sound,
            // and goes on to its reply.
            Assert.Contains("object Effect_Great(Clone) at (0, 0.3, 0)", after);
            Assert.Contains("once sound_great", after);
            Assert.Equal("你的回答让她笑了起来。", Bubbles(after).Last());
        }
    }

    [Fact]
    public void ScoreTriggersChooseTheBranch()
    {
        using (GameRun run = new GameRun())
        {
            // A low score sends type 1 (step 14) to the second choice; a bad choice plays its effect.
            string output = run.Play("wait 1\n" + GameRun.ToChoice + "click GamePanel/ChoosePanel/Btns/12\nshow\n" + GameRun.Tap + "show\n");
            // Dump 0 follows choice 12; dump 1 follows one more tap, which reaches step 14 and its
            // branch to choice 21.
            Assert.Contains("object Effect_Bad(Clone)", GameRun.Screen(output, 0));
            Assert.Contains("once sound_bad", GameRun.Screen(output, 0));
            Assert.Contains("button GamePanel/ChoosePanel/Btns/21", GameRun.Screen(output, 1));
            // Type 3 (step 15) reads the score's last two digits: 0 is under 10.
            output = run.Play("wait 1\n" + GameRun.ToChoice + "click GamePanel/ChoosePanel/Btns/13\nshow\n" + GameRun.Tap + "show\n");
            // Choice 13's reply comes first, then the tap reaches step 15, whose score check leads
            // to choice 22.
            Assert.Equal("她想了想，没有说话。", Bubbles(GameRun.Screen(output, 0)).Last());
            Assert.Contains("button GamePanel/ChoosePanel/Btns/22", GameRun.Screen(output, 1));
        }
    }

    [Fact]
    public void SuccessPassesTheStoryAndOpensTheNext()
    {
        using (GameRun run = new GameRun())
        {
            // Win ends story 1 in success; dump 0 is the result screen, and dump 1 is home after
            // quitting it.
            string output = run.Play("wait 1\n" + GameRun.Win + "show\nclick GamePanel/GameResultPanel/Menu/btn_Quit\nshow\n");
            string result = GameRun.Screen(output, 0);
            Assert.Contains("node GamePanel/GameResultPanel/Success", result);
            Assert.DoesNotContain("GameResultPanel/Fail", result);
            Assert.Contains("once sound_win", result);
            string home = GameRun.Screen(output, 1);
            // Passing story 1 opens story 2 on the grid and nothing further.
            Assert.Contains("node HomePanel/Home/Grid/Item_2/Icon", home);
            Assert.DoesNotContain(Dialog, home);
            // In the saved story array, index 0 is story 1, now passed, index 1 is story 2, now
            // loaded, and index 2 stays unloaded.
            JsonNode stories = JsonNode.Parse(File.ReadAllText(run.Saved("GameFiles/StoryData.txt")));
            Assert.True((bool)stories[0]["isPass"]);
            Assert.True((bool)stories[1]["isLoad"]);
            Assert.False((bool)stories[2]["isLoad"]);
            // A new start reads the saved data and still shows story 2 open.
            Assert.Contains("node HomePanel/Home/Grid/Item_2/Icon", GameRun.Screen(run.Play("wait 1\nshow\n")));
        }
    }

    [Fact]
    public void FailureShowsTheFailResultAndCountsIt()
    {
        using (GameRun run = new GameRun())
        {
            // Fail ends story 1 in failure and dumps the result screen.
            string result = GameRun.Screen(run.Play("wait 1\n" + GameRun.Fail + "show\n"));
            Assert.Contains("node GamePanel/GameResultPanel/Fail", result);
            Assert.DoesNotContain("GameResultPanel/Success", result);
            Assert.Contains("once sound_faild", result);
            // The failure is counted in the saved story data, and the story stays unpassed.
            JsonNode stories = JsonNode.Parse(File.ReadAllText(run.Saved("GameFiles/StoryData.txt")));
            Assert.Equal(1, (int)stories[0]["failCount"]);
            Assert.False((bool)stories[0]["isPass"]);
        }
    }

    [Fact]
    public void PauseAndResultMenusRestartCloseAndGoHome()
    {
        using (GameRun run = new GameRun())
        {
            // The pause button is clicked again before each pause-menu action, since each action
            // leaves the menu closed.
            const string pause = "click " + Dialog + "Menu/btn_Pause\n";
            string output = run.Play("wait 1\n" + GameRun.Enter + GameRun.Tap + pause + "show\nclick GamePanel/PausePanel/btn_Close\nshow\n" +
                pause + "click GamePanel/PausePanel/btn_ReStart\nshow\n" + pause + "click GamePanel/PausePanel/btn_Home\nshow\n");
            // Dump 0 is the open pause menu, 1 follows close, 2 follows restart and 3 follows
            // going home.
            Assert.Contains("button GamePanel/PausePanel/btn_ReStart", GameRun.Screen(output, 0));
            Assert.DoesNotContain("PausePanel", GameRun.Screen(output, 1));
            string restarted = GameRun.Screen(output, 2);
            Assert.DoesNotContain("PausePanel", restarted);
            // Restart drops the bubble shown by the earlier tap and shows only the first step
            // again.
            Assert.Equal(new[] { "今天是春分，白羊在街角等你。" }, Bubbles(restarted));
            string home = GameRun.Screen(output, 3);
            Assert.DoesNotContain("GamePanel", home);
            Assert.Contains("button HomePanel/Home/Grid/Item_1", home);

            // After a win, the result screen's restart also starts the story over from its first
            // step.
            output = run.Play("wait 1\n" + GameRun.Win + "click GamePanel/GameResultPanel/Menu/btn_ReStart\nshow\n");
            Assert.DoesNotContain("GameResultPanel", GameRun.Screen(output));
            Assert.Equal(new[] { "今天是春分，白羊在街角等你。" }, Bubbles(GameRun.Screen(output)));
        }
    }

    [Fact]
    public void FastForwardOpensAChoiceAlreadyRead()
    {
        using (GameRun run = new GameRun())
        {
            const string fastForward = Dialog + "Menu/btn_FastForward";
            // Story 1 is won to open story 2, which is entered and dumped fresh; two taps and
            // choice 11 end it, and the result screen's restart is followed by a dump, then fast
            // forward and a last dump.
            string output = run.Play("wait 1\n" + GameRun.Win + "click GamePanel/GameResultPanel/Menu/btn_Quit\n" +
                "click HomePanel/Home/Grid/Item_2\n" + GameRun.Enter + "show\n" + GameRun.Tap + GameRun.Tap +
                "click GamePanel/ChoosePanel/Btns/11\nclick GamePanel/GameResultPanel/Menu/btn_ReStart\nshow\nclick " + fastForward + "\nshow\n");
            // Nothing of story 2 has been read yet, so fast forward is hidden at its first step.
            Assert.Contains("label " + Bubble + "Label: 金牛座的故事开始了。", GameRun.Screen(output, 0));
            Assert.DoesNotContain(fastForward, GameRun.Screen(output, 0));
            // After the restart, the steps already read make fast forward show, and no choice is
            // up yet.
            Assert.Contains("button " + fastForward, GameRun.Screen(output, 1));
            Assert.DoesNotContain("ChoosePanel", GameRun.Screen(output, 1));
            // Fast forward runs past the read steps and stops at the choice, which shows again.
            Assert.Contains("label GamePanel/ChoosePanel/Btns/12/Label: 转身离开", GameRun.Screen(output, 2));
        }
    }

    [Fact]
    public void DebugModeShowsThePanelFlowsBackAndJumps()
    {
        using (GameRun run = new GameRun())
        {
            const string debug = "GamePanel/DebugPanel/";
            // The true argument plays in debug mode, where the debug panel and the back-flow
            // button show.
            string output = run.Play("wait 1\n" + GameRun.ToChoice + "click GamePanel/ChoosePanel/Btns/11\nshow\n" +
                "click " + Dialog + "Menu/btn_BackFlow\nshow\nclick GamePanel/ChoosePanel/Btns/13\nshow\n" +
                "type " + debug + "JumpTool/Input 14\nclick " + debug + "JumpTool/Jump\nshow\n", true);
            // After choice 11 the panel shows score 10, choice id 1, and a step line of current
            // 14, next 2, choice 0 and background 2.
            string chosen = GameRun.Screen(output, 0);
            Assert.Contains("label " + debug + "Score: Score:10", chosen);
            Assert.Contains("label " + debug + "ChooseID: ChooseID:1", chosen);
            Assert.Contains("label " + debug + "StepStr: 当前ID: 14 下一步ID：2 选择ID:0 背景:2", chosen);
            // Back-flow brings the choice back.
            Assert.Contains("button GamePanel/ChoosePanel/Btns/12", GameRun.Screen(output, 1));
            // Back-flow takes the last choice's score back: 10 - 10 + 0.
            Assert.Contains("label " + debug + "Score: Score:0", GameRun.Screen(output, 2));
            // Jumping to step 14, the current step after choice 11, shows again the reply that
            // follows that choice.
            Assert.Equal("你的回答让她笑了起来。", Bubbles(GameRun.Screen(output, 3)).Last());
        }
    }

    [Fact]
    public void ATapPlaysTheClickEffectWhereItTouches()
    {
        using (GameRun run = new GameRun())
        {
            // Dump 0 shows the choice; the click on button 13 is a tap that lands on that button.
            string output = run.Play("wait 1\n" + GameRun.ToChoice + "show\nclick GamePanel/ChoosePanel/Btns/13\nshow\n");
            // The button's printed position, taken from dump 0.
            string at = Regex.Match(GameRun.Screen(output, 0), @"button GamePanel/ChoosePanel/Btns/13 at (\(.*\))").Groups[1].Value;
            string effects = GameRun.Screen(output, 1);
            // The click adds exactly one click effect to those present before it.
            Assert.Equal(Regex.Matches(GameRun.Screen(output, 0), "Effect_Click").Count + 1, Regex.Matches(effects, "Effect_Click").Count);
            // The newest click effect sits at the clicked button's position.
            Assert.Equal("object Effect_Click(Clone) at " + at, effects.Split('\n').Last(l => l.Contains("Effect_Click")));
        }
    }
}
