/*
 * Phases of the game-over panel: idle, counting the score, then the high score.
 */
namespace Assets.Scripts.UI
{
    public enum GameOverPanelStatus
    {
        None,
        InCountScore,
        InCountHighScore
    }
}
