// Stand-in for the game's billing (in-app purchases): no store here, so every purchase answers cancelled (see README).
using UnityEngine;

public delegate void PurchaseEventHandler(bool paid);

public class IAPManager : SingletonMono<IAPManager>
{
    // What the last paid purchase gave (jewels for a jewel pack).
    public int purchasedAmount = 0;

    private bool payNextPurchase = false;

    // Only a test calls this: the next purchase answers paid, as a real store would after payment.
    public void MarkNextPurchasePaid()
    {
        payNextPurchase = true;
    }

    public void Purchase(string productId, int amount, PurchaseEventHandler onPurchased)
    {
        bool paid = payNextPurchase;
        payNextPurchase = false;

        if (paid)
        {
            purchasedAmount = amount;
        }
        else
        {
            Debug.Log("IAPManager: billing is not available here, the purchase of " + productId + " was cancelled.");
        }

        onPurchased(paid);
    }
}
