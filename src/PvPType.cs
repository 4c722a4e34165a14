// PvPItemButton asks for 4 units in PVP5 and 6 in the other match.
public enum PvPType
{
    PVP5,
    PVP10
}
