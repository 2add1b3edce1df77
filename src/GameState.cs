/// <summary>
/// The state of the session that every script checks: idle (title screen, or a collision being
/// shown), running, paused, or over.
/// </summary>
public static class GameState
{
    public enum gameState { idle, running, paused, gameOver }

    static gameState currentState = gameState.idle;

    public static gameState CurrentState()
    {
        return currentState;
    }

    public static void SetGameIdle()
    {
        currentState = gameState.idle;
    }

    public static void SetGameRunning()
    {
        currentState = gameState.running;
    }

    public static void SetGamePaused()
    {
        currentState = gameState.paused;
    }

    public static void SetGameOver()
    {
        currentState = gameState.gameOver;
    }
}
