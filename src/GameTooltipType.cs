/// <summary>
/// Two tooltip kinds, Skill and Restart, valued 0 and 1.
/// </summary>
public enum GameTooltipType
{
    Skill,
    Restart
}
