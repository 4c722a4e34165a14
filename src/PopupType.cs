/// <summary>
/// Popup choices for UIManager.ShowPopup, such as GameOver after a lost battle.
/// </summary>
public enum PopupType
{
    Purchase1,
    Purchase2,
    Purchase3,
    GameOver,
    Menu
}
