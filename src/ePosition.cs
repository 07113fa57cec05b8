/// <summary>
/// Names the three positions, Left, Centre and Right, in that order.
/// </summary>
public enum ePosition
{
    Left,
    Centre,
    Right
}
