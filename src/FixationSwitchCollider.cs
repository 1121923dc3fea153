/// <summary>
/// A switch block type with no members of its own; it behaves as SwitchChunkCollider.
/// </summary>
public class FixationSwitchCollider : SwitchChunkCollider
{
}
