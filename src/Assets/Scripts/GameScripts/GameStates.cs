/*
 * Game phases: waiting, playing (Start), and game over.
 */
namespace Assets.Scripts.GameScripts
{
    public enum GameStates
    {
        Waiting,
        Start,
        GameOver
    }
}
