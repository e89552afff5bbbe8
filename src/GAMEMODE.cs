/// <summary>
/// Box game difficulty. UIMenu casts 0, 1 and 2 to these.
/// </summary>
public enum GAMEMODE
{
    EASY,
    NORMAL,
    HARD
}
