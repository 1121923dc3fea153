/// <summary>
/// Kinds of block: ChunkCollider ignores hits on fixation blocks, and its support check treats
/// fixation, TextFixation and switchFixation as fixed.
/// </summary>
public enum ColliderSquareType
{
    Normal,
    Switch,
    fixation,
    TextFixation,
    switchFixation,
    Boom
}
