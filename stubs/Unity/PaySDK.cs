// Stand-in for the payment SDK: it charges nothing and answers unpaid. Only a test's own call
// (AnswerPaid, visible to the test assembly alone) may make it answer paid.
using System;

public static class PaySDK
{
    static bool answerPaid;

    internal static void AnswerPaid(bool paid)
    {
        answerPaid = paid;
    }

    /// <summary>
    /// Asks the player to pay for an item; result gets whether it was paid.
    /// </summary>
    public static void Pay(string item, Action<bool> result)
    {
        UnityEngine.Debug.Log("PaySDK: " + item + (answerPaid ? " paid" : " unpaid"));
        result(answerPaid);
    }
}
