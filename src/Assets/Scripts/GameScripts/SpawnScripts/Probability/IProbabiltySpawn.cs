/*
 * An item that the spawners choose by weight (Probability), known by an identity name.
 */
namespace Assets.Scripts.GameScripts.SpawnScripts.Probability
{
    public interface IProbabiltySpawn
    {
        float Probability { get; }
        string IdentityName { get; }
    }
}
