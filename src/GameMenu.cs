// Index of UIManager's menus, menu names and menu buttons.
public enum GameMenu
{
    Stat,
    Skill,
    Inventory,
    PvP,
    Daily,
    Store
}
