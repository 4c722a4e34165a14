// Stand-in for the game's server (matchmaking and gifts): no network, answers are made on the device (see README).
using UnityEngine;
using System.Collections.Generic;

public delegate void OpponentFoundEventHandler(UserData opponent);

public class WWWManager : SingletonMono<WWWManager>
{
    public static event OpponentFoundEventHandler opponentFoundEvent;

    // Gifts the player has taken, as the server would record them.
    public int consumedGiftCount = 0;

    // The server's matchmaking picks a peer at the player's battle power: here a team made of the player's own heroes.
    public void GetOpponent(PvPType pvpType)
    {
        UserData player = Singleton<DataManager>.Instance.userData;
        UserData opponent = null;

        if (player.GetSlotUnitCount() > 0)
        {
            opponent = new UserData();
            opponent.userName = "Player" + Random.Range(1000, 10000);
            opponent.stage = player.stage;

            for (int i = 0; i < player.slotDataList.Count; i++)
            {
                SlotData slot = new SlotData();
                slot.SetOpen(player.slotDataList[i].isOpen);
                slot.SetAllocateUnitID(player.slotDataList[i].allocatedUnitID);
                opponent.slotDataList.Add(slot);

                CharacterData hero = player.GetCharacterData(slot.allocatedUnitID);
                if (slot.isOpen && hero != null)
                {
                    opponent.characterDataList.Add(CopyHero(hero));
                }
            }

            opponent.Init();
            opponent.LoadPortrait();
            SingletonMono<UIManager>.Instance.opponentName.text = opponent.userName;
        }

        if (opponentFoundEvent != null)
        {
            opponentFoundEvent(opponent);
        }
    }

    CharacterData CopyHero(CharacterData hero)
    {
        hero.PrepareSave();

        CharacterData copy = new CharacterData();
        copy.SetInfo(hero.unitID, hero.unitNameKey, hero.unitClass, hero.unitType);
        copy.purchased = true;
        copy.bonusAttackPower = hero.bonusAttackPower;
        copy.upgradeLevels = (int[])hero.upgradeLevels.Clone();
        copy.skillLevels = new List<int>(hero.skillLevels);
        copy.charInventoryDataList = new List<CharInventoryData>(hero.charInventoryDataList);
        copy.Init();

        return copy;
    }

    public void SendConsumeGift()
    {
        consumedGiftCount++;
        Debug.Log("WWWManager: no server here, the taken gift is recorded on the device (" + consumedGiftCount + ").");
    }
}
