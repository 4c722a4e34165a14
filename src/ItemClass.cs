/// <summary>
/// Two item classes, None and Light, valued 0 and 1.
/// </summary>
public enum ItemClass
{
    None,
    Light
}
