/// <summary>
/// Four tooltip directions, Left, Right, Up and Down, valued 0 to 3.
/// </summary>
public enum TooltipDirection
{
    Left,
    Right,
    Up,
    Down
}
