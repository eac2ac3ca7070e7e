/*
 * Tests the purchases: the home top bar's chicken refill and the store's story, all-stories and
 * max-chicken items, first unpaid in a separate player, then paid in this process. Each purchase
 * goes through PaySDK, whose log names the product and whether it was paid. A paid purchase
 * changes the home bar, the store's buttons and the grid, and a later start must still show the
 * bought story.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// Buying: the store's stories and max chickens, and home's chicken refill, through the payment
/// SDK stand-in and the game server.
/// </summary>
public class StoreTests
{
    /// <summary>
    /// Path prefix of the store page.
    /// </summary>
    const string Store = "HomePanel/Store/";

    [Fact]
    public void UnpaidPurchasesBuyNothing()
    {
        using (GameRun run = new GameRun())
        {
            // Entering a story first spends a chicken, so the bar is below full and the refill can
            // be offered.
            string output = run.Play("wait 1\n" + GameRun.Enter + "click GamePanel/DialogPanel/Menu/btn_Pause\nclick GamePanel/PausePanel/btn_Home\n" +
                "click HomePanel/Home/Top/Btn_Add\nshow\nclick MsgPanel/Content/btn_Confirm\nshow\n" +
                "click HomePanel/BottomNav/Btn_Store\nclick " + Store + "Grid/Item_0\nshow\nclick " + Store + "Other/Btn_All/Btn_Buy\nshow\n" +
                "click " + Store + "Other/Btn_Chicken/Btn_Buy\nshow\n");
            // Btn_Add offers the refill at its price; confirming it with the payment unfinished
            // leaves the bar at 6 / 7 = 0.86.
            Assert.Contains("label MsgPanel/Content/Label: 2元补满鸡腿", GameRun.Screen(output, 0));
            string refill = GameRun.Screen(output, 1);
            Assert.Contains("label MsgPanel/Content/Label: 支付未完成", refill);
            Assert.Contains("bar HomePanel/Home/Top/PhyPower: 0.86", refill);
            // Dumps 2 to 4 follow the story item, the all-stories buy and the chicken buy: each is
            // unpaid, none is marked got, and story item 0 stays enabled, since its line must end
            // right after its position with no disabled mark.
            for (int i = 2; i < 5; i++)
            {
                string store = GameRun.Screen(output, i);
                Assert.Contains("label MsgPanel/Content/Label: 支付未完成", store);
                Assert.DoesNotContain("/Get", store);
                Assert.Contains("button " + Store + "Grid/Item_0 at (0, 0, 0)\n", store);
            }
            // Store item 0 is sold as plot_4, the all button as plot_all and the chicken button as
            // chicken_max.
            Assert.Contains("PaySDK: plot_4 unpaid", output);
            Assert.Contains("PaySDK: plot_all unpaid", output);
            Assert.Contains("PaySDK: chicken_max unpaid", output);
        }
    }

    /// <summary>
    /// The only test that runs the game in this process: the payment SDK stand-in answers paid
    /// only to a call from here.
    /// </summary>
    [Fact]
    public void PaidPurchasesFillTheChickensAndBuyAStory()
    {
        using (GameRun run = new GameRun())
        {
            // The in-process game reaches the run's server through a proxy on its port; the
            // lowercase and no-proxy variables are cleared so that none of them overrides or
            // bypasses it.
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + run.Port);
            Environment.SetEnvironmentVariable("http_proxy", null);
            Environment.SetEnvironmentVariable("no_proxy", null);
            Environment.SetEnvironmentVariable("NO_PROXY", null);
            // The player's files come from the folder GameRun uses, and the save is the run's own,
            // so the later run.Play sees what was bought here.
            Program.Home = GameRun.PlayerDir;
            PaySDK.AnswerPaid(true);
            StringWriter output = new StringWriter();
            Program.Run(new[] { "--save", run.Save }, new StringReader("wait 1\n" + GameRun.Enter +
                "click GamePanel/DialogPanel/Menu/btn_Pause\nclick GamePanel/PausePanel/btn_Home\n" +
                "click HomePanel/Home/Top/Btn_Add\nclick MsgPanel/Content/btn_Confirm\nshow\n" +
                "click HomePanel/BottomNav/Btn_Store\nclick " + Store + "Grid/Item_0\nshow\nclick HomePanel/BottomNav/Btn_Home\nshow\n"), output);
            // The paid refill fills the bar to 7 / 7.
            Assert.Contains("bar HomePanel/Home/Top/PhyPower: 1", GameRun.Screen(output.ToString(), 0));
            string store = GameRun.Screen(output.ToString(), 1);
            // The bought story's item is disabled and marked got, while item 1 stays for sale.
            Assert.Contains("button " + Store + "Grid/Item_0 at (0, 0, 0) (disabled)", store);
            Assert.Contains("node " + Store + "Grid/Item_0/Get", store);
            Assert.Contains("button " + Store + "Grid/Item_1 at (0, 0, 0)\n", store);
            // Store item 0's story, story 4, is now open on home's grid.
            Assert.Contains("node HomePanel/Home/Grid/Item_4/Icon", GameRun.Screen(output.ToString(), 2));

            // A new login still has the story, and it can be chosen.
            string again = run.Play("wait 1\nclick HomePanel/Home/Grid/Item_4\nshow\nclick HomePanel/BottomNav/Btn_Store\nshow\n");
            // The second start is a separate player, which PaySDK does not answer as paid, so
            // story 4 being open and marked got there comes from the earlier purchase, not a new
            // payment.
            Assert.Contains("label HomePanel/Home/Des/Info/Constellation: 巨蟹座", GameRun.Screen(again, 0));
            Assert.Contains("node " + Store + "Grid/Item_0/Get", GameRun.Screen(again, 1));
        }
    }
}
