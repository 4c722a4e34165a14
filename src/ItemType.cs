/// <summary>
/// Four item types, Equipment through Material, valued 0 to 3.
/// </summary>
public enum ItemType
{
    Equipment,
    Weapon,
    Consumeable,
    Material
}
