// Game-wide constants.
public static class Global
{
    /// <summary>
    /// UserData.Init pads the slot list to this, and GameScene binds this many character buttons
    /// and unit slot items.
    /// </summary>
    public const int MAX_CHARACTER_SLOT = 10;

    public const string UNITYADS_ID = "1000000";

    public const string DOWNLOAD_URL = "https://game.example/miniwarrior/download";
    public const string CHANGE_URL = "https://game.example/miniwarrior/change";
    public const string REVIEW_URL = "https://game.example/miniwarrior/review";
}
