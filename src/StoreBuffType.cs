/// <summary>
/// Kinds of timed store buff; UserData keeps at most one running item per kind.
/// </summary>
public enum StoreBuffType
{
    AutoRestart
}
