/// <summary>
/// The kinds of upgrade: Engine, Brakes and Capacity.
/// </summary>
public enum UpgradeType
{
    Engine,
    Brakes,
    Capacity
}
