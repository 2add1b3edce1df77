/// <summary>
/// Set while an ad covers the game.
/// </summary>
public static class AdGamePaused
{
    public static bool paused;
}
