/// <summary>
/// Kinds of powerups dropped by enemies.
/// </summary>
public enum PowerType
{
    Volume,
    Coins,
    Missle,
    Multiplier,
    Bomb,
    Part
}
