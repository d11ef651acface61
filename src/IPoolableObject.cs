/// <summary>
/// An object kept in a pool: InitPool runs when the pool creates it, Reset when it goes back.
/// </summary>
public interface IPoolableObject
{
    void InitPool();

    void Reset();
}
