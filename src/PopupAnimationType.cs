/// <summary>
/// Two popup animation kinds, Open and Close, valued 0 and 1.
/// </summary>
public enum PopupAnimationType
{
    Open,
    Close
}
