// Raised with the player's answer to a confirm or purchase popup.
public delegate void ConfirmEventHandler(bool confirm);
