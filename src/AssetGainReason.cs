/// <summary>
/// Reasons passed to DataManager.IncreaseAsset that label where a gain came from.
/// </summary>
public enum AssetGainReason
{
    ChangeInStore,
    ChestOpen,
    DailyQuest,
    DailyReward,
    AD1View,
    AD2View,
    Gift,
    HeartRecharge,
    StageClear,
    KillEnemy,
    PvPReward,
    Review
}
