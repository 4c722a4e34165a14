// Raised when a popup closes.
public delegate void CloseEventHandler();
