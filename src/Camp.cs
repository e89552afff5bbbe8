/// <summary>
/// Which side a mini-map icon belongs to.
/// </summary>
public enum Camp
{
    Player,
    Enemy
}
