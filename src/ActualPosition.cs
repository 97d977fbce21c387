/// <summary>
/// Side of the screen a spawner stands on.
/// </summary>
public enum ActualPosition
{
    Up,
    Down,
    Left,
    Right
}
