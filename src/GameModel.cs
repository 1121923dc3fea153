/// <summary>
/// Current game mode: each of the three battle modes picks its own score panel when a block is hit,
/// and UILevel picks none.
/// </summary>
public enum GameModel
{
    UILevel,
    LevelBattle,
    H_Battle,
    C_Battle
}
