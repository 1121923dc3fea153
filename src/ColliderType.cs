/// <summary>
/// Splits board cells into breakable blocks and props; it is set in their Awake and used by the
/// level builder to choose how a cell is initialized.
/// </summary>
public enum ColliderType
{
    Chunk,
    Prop
}
