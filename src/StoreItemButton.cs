/*
 * Handles one store button. OnClickPurchase chooses a path by itemIndex: jewel packs, paid restart
 * buffs and gold or heart packs go to IAPManager.Purchase with a callback, while the daily free
 * restart is granted at once. Each callback acts only when paid is true, then saves and shows a
 * confirm popup. The free restart is tracked by today's date in PlayerPrefs, and Update checks it
 * again every 30th frame to enable or disable that button.
 */
using UnityEngine;
using System;
using System.Globalization;

// One item of the store: packs are paid through billing, the auto restart items become a buff.
public class StoreItemButton : MonoBehaviour
{
    public StoreItemButtonIndex itemIndex;

    // Jewel0..Jewel6 with their bonus
    static readonly int[] jewelAmounts = { 110, 1050, 3300, 6000, 13000, 21000, 30000 };
    // Restart0..Restart3: 2 hours, 6 hours, 12 hours, 20 minutes (free once a day)
    static readonly int[] restartSeconds = { 7200, 21600, 43200, 1200 };

    /// <summary>
    /// PlayerPrefs key holding the local day, as yyyy-MM-dd, on which the free restart was last
    /// taken.
    /// </summary>
    const string FREE_RESTART_DAY = "FreeRestartDay";

    UIButton button;

    void Start()
    {
        button = GetComponent<UIButton>();
    }

    void Update()
    {
        // Only the free restart button changes state. Checking every 30th frame is once per game
        // second at GameScene's 1/30-second step.
        if (itemIndex == StoreItemButtonIndex.Restart3 && button != null && Time.frameCount % 30 == 0)
        {
            button.isEnabled = !IsFreeRestartTaken();
        }
    }

    bool IsFreeRestartTaken()
    {
        // Compares calendar days as text, so the free restart becomes available again after local
        // midnight.
        return PlayerPrefs.GetString(FREE_RESTART_DAY) == DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    public void OnClickPurchase()
    {
        SoundManager.instance.playSound("button", 1f);

        // jewelAmounts has seven entries, so every member up to Jewel6 must have a value from 0 to
        // 6 to index it.
        if (itemIndex <= StoreItemButtonIndex.Jewel6)
        {
            SingletonMono<IAPManager>.Instance.Purchase(itemIndex.ToString(), jewelAmounts[(int)itemIndex], OnPurchasedJewel);
        }
        else if (itemIndex == StoreItemButtonIndex.Restart3)
        {
            if (IsFreeRestartTaken())
            {
                Debug.Log("The free auto restart is taken once a day.");
                return;
            }

            // The day is stored before the buff is added, so a second tap the same day returns
            // early above.
            PlayerPrefs.SetString(FREE_RESTART_DAY, DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            AddAutoRestartBuff();
        }
        else if (itemIndex <= StoreItemButtonIndex.Restart2)
        {
            SingletonMono<IAPManager>.Instance.Purchase(itemIndex.ToString(), 0, OnPurchasedBuff);
        }
        else
        {
            // Everything else, Gold0, Gold1 and Heart0 through GetAssetAmount, passes its amount
            // to the purchase.
            SingletonMono<IAPManager>.Instance.Purchase(itemIndex.ToString(), GetAssetAmount(), OnPurchasedAsset);
        }
    }

    void OnPurchasedJewel(bool paid)
    {
        if (!paid)
        {
            return;
        }

        // Credits the amount IAPManager reports in purchasedAmount, not the array value directly.
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, SingletonMono<IAPManager>.Instance.purchasedAmount, AssetGainReason.ChangeInStore);
        Singleton<DataManager>.Instance.SaveToPrefab();
        SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.Purchased);
    }

    void OnPurchasedBuff(bool paid)
    {
        if (paid)
        {
            AddAutoRestartBuff();
        }
    }

    // Gold0 1,000 gold, Gold1 10,000 gold, Heart0 one heart
    int GetAssetAmount()
    {
        if (itemIndex == StoreItemButtonIndex.Gold0)
        {
            return 1000;
        }
        else if (itemIndex == StoreItemButtonIndex.Gold1)
        {
            return 10000;
        }

        return 1;
    }

    void OnPurchasedAsset(bool paid)
    {
        if (!paid)
        {
            return;
        }

        // Heart0 credits hearts, and any other item reaching this callback credits gold.
        AssetType assetType = itemIndex == StoreItemButtonIndex.Heart0 ? AssetType.Heart : AssetType.Gold;
        Singleton<DataManager>.Instance.IncreaseAsset(assetType, SingletonMono<IAPManager>.Instance.purchasedAmount, AssetGainReason.ChangeInStore);
        Singleton<DataManager>.Instance.SaveToPrefab();
        SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
    }

    // The buff runs from the end of the one still running, in Util.Now's time format.
    void AddAutoRestartBuff()
    {
        UserData userData = Singleton<DataManager>.Instance.userData;
        int remain = Mathf.Max(0, userData.GetRemainBuffTime(StoreBuffType.AutoRestart));
        // The offset from Restart0 indexes restartSeconds, so Restart0 gives 7200 and Restart3
        // gives 1200 when the restart members are consecutive.
        int seconds = restartSeconds[itemIndex - StoreItemButtonIndex.Restart0];

        StoreItem item = new StoreItem();
        item.itemNo = (int)itemIndex;
        item.itemBuffType = StoreBuffType.AutoRestart;
        // With 3600 seconds of a buff left, buying Restart0 sets the finish to now plus 10800
        // seconds. This is needed because AddStoreItem drops the running item of the same kind.
        item.finishDate = DateTime.Now.AddSeconds(remain + seconds).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        userData.AddStoreItem(item);
        Singleton<DataManager>.Instance.SaveToPrefab();
        SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
    }
}
