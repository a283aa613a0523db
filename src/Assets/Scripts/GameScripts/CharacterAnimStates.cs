/*
 * Names three animation states of the main character.
 */
namespace Assets.Scripts.GameScripts
{
    public enum CharacterAnimStates
    {
        Travel,
        NoFuel,
        GameOver
    }
}
