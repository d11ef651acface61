using System.Collections;

namespace Match3Engine.Explosions
{
    /// <summary>
    /// How a bomb blows up; the routine ends when the blast is over.
    /// </summary>
    public interface IExplosion
    {
        IEnumerator Do(Bomb context);
    }
}
