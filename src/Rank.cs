// Rank thresholds compared with player.ins.character.base_rank:
// - CARINA: the rank from which the server tasks run (ban check, mail, notice gifts;
//   addon_ralvaren.Update). Low, so a new player gets them after a few rank-ups: 3.
// - ARCHELON: the rank needed for the cloud save (addon_ralvaren.Cloud_Save*), when there
//   is progress worth saving; after the server tasks: 5.
public static class Rank
{
    public const int CARINA = 3;
    /// <summary>
    /// Keep ARCHELON above CARINA so cloud saves start after the server tasks.
    /// </summary>
    public const int ARCHELON = 5;
}
