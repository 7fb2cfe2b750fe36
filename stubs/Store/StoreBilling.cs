// Stand-in for the app store's billing service. Nothing is ever paid here: a purchase request is
// answered "not paid", and an item counts as bought only when a test's own call has marked it.
using System.Collections.Generic;

public static class StoreBilling
{
    private static readonly HashSet<string> purchased = new HashSet<string>();

    public static bool IsPurchased(string productId)
    {
        return purchased.Contains(productId);
    }

    /// <summary>Asks the store to charge for the product; the answer is always "not paid".</summary>
    public static bool RequestPurchase(string productId)
    {
        return false;
    }

    /// <summary>Consumes a bought consumable: the purchase is used up and the product can be bought again.</summary>
    public static void Consume(string productId)
    {
        purchased.Remove(productId);
    }

    /// <summary>A test's way to stand for a purchase the store has confirmed.</summary>
    public static void MarkPurchased(string productId)
    {
        purchased.Add(productId);
    }

    /// <summary>A test's way to forget every confirmed purchase.</summary>
    public static void Clear()
    {
        purchased.Clear();
    }
}
