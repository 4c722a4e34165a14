// None = 0 is not worn; the others are CharacterData.itemInfo[(int)type - 1] (InventoryCharacter).
public enum EquipmentType
{
    None,
    Weapon,
    Shield,
    Helmet,
    Chest,
    Glove,
    Belt,
    Leg,
    Foot,
    Ring,
    Trinket
}
