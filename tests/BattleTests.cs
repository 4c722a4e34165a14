using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    [Fact]
    public void StageBattleClearsStagesForGold()
    {
        new GameObject("Player").AddComponent<DailyRewardTaker>();
        int gold = Data.GetAsset(AssetType.Gold);

        Assert.True(RunUntil(() => Game.stage >= 3, 120f));
        Assert.True(Data.GetAsset(AssetType.Gold) > gold);
    }
}
