// None = 0 is an empty slot; the others in ItemData's order. The numbers are saved (Inventory.GetEncodeData).
public enum ItemID
{
    None,
    LightShoes1,
    LightShoes2,
    LightRobe1,
    LightRobe2,
    LightPants1,
    LightPants2,
    LightHelmet1,
    LightHelmet2,
    LightGlove1,
    LightGlove2,
    LightBelt1,
    LightBelt2,
    Trinket1,
    RubyRing1,
    Sword1,
    Wand1,
    Bow1,
    Sheld1,
    Wood1,
    Ore1,
    Essence1,
    Gem,
    Crate1
}
