using UnityEngine;

/// <summary>
/// 支付: each purchase goes to the payment SDK; what is paid for is sent to the game's server.
/// </summary>
public class AndroidLogic
{
    private static AndroidLogic instance;

    private AndroidLogic()
    {

    }

    public static AndroidLogic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AndroidLogic();
            }
            return instance;
        }
    }

    /// <summary>
    /// 补满鸡腿
    /// </summary>
    public void BuyChicken()
    {
        Buy("chicken", PlayerInfo.ChickenFull);
    }

    /// <summary>
    /// 购买剧情: store item 0 to 8 is story 4 to 12.
    /// </summary>
    public void UnLockPlot(int index)
    {
        Buy("plot_" + (index + 4), () =>
        {
            char[] state = PlayerInfo.PlotUnlockState.ToCharArray();
            state[index + 3] = '1';
            HTTPSend.BuyPlot(new string(state), PlayerInfo.MaxChicken ? "1" : "0", BuySync);
        });
    }

    /// <summary>
    /// 购买全部剧情: stories 4 to 12.
    /// </summary>
    public void PlotAllUnlock()
    {
        Buy("plot_all", () =>
        {
            string state = PlayerInfo.PlotUnlockState.Substring(0, 3) + "111111111";
            HTTPSend.BuyPlot(state, PlayerInfo.MaxChicken ? "1" : "0", BuySync);
        });
    }

    /// <summary>
    /// 无限鸡腿
    /// </summary>
    public void BuyChickenMax()
    {
        Buy("chicken_max", () => HTTPSend.BuyPlot(PlayerInfo.PlotUnlockState, "1", BuySync));
    }

    /// <summary>
    /// Asks the payment SDK to charge for the item: when paid, onPaid runs; when not, the player is
    /// told and nothing changes.
    /// </summary>
    void Buy(string item, EventDelegate.Callback onPaid)
    {
        PaySDK.Pay(item, (paid) =>
        {
            if (paid)
                onPaid();
            else
                ViewMsg.SimpleOpen("支付未完成");
        });
    }

    /// <summary>
    /// The server's answer is in PlayerInfo: the store, the stories and the home grid follow it.
    /// </summary>
    void BuySync()
    {
        ViewStore.InfoSync();
        for (int i = 4; i < 13; i++)
        {
            if (PlayerInfo.PlotUnlockState[i - 1] == '1')
            {
                PlotManage.GetStory(i).isPay = true;
                ViewHome.UnlockItem(i);
            }
        }
    }
}
