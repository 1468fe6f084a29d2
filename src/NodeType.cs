/// <summary>
/// Kinds of node, with explicit numeric values from 0 to 2.
/// </summary>
public enum NodeType
{
    Station = 0,
    Tunnel = 1,
    Finish = 2
}
