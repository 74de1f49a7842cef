// Stand-in for the Tenjin attribution client: records and prints opt-in, opt-out, connect and
// each transaction. No network.
using System;
using System.Collections.Generic;

public class BaseTenjin
{
    public bool optedIn { get; private set; }
    public int connects { get; private set; }
    public readonly List<string> transactions = new List<string>();

    static void Say(string what) { if (!UnityEngine.Debug.quiet) Console.WriteLine("[attribution] " + what); }

    public void OptIn() { optedIn = true; Say("opt in"); }
    public void OptOut() { optedIn = false; Say("opt out"); }
    public void Connect() { connects++; Say("connect"); }

    /// <summary>
    /// This stub drops transactionId, receipt and signature, while the real client sends them along
    /// for receipt validation.
    /// </summary>
    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        string line = productId + " " + currencyCode + " " + quantity + " x " + unitPrice;
        transactions.Add(line);
        Say("transaction " + line);
    }
}

public static class Tenjin
{
    static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        if (!instances.TryGetValue(apiKey, out BaseTenjin instance)) instances[apiKey] = instance = new BaseTenjin();
        return instance;
    }
}
