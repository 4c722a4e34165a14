/// <summary>
/// Five system popup kinds, Upgrade through ConnectError, valued 0 to 4.
/// </summary>
public enum SystemPopupType
{
    Upgrade,
    ShallYouDownload,
    Change,
    ServerDown,
    ConnectError
}
