/// <summary>
/// Shape of a spawned group; Stack puts every member on the spawner.
/// </summary>
public enum Formation
{
    Row,
    Column,
    Stack
}
