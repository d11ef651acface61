using System.Collections;

namespace Match3Engine.Explosions
{
    /// <summary>
    /// A blast centred on a slot; the routine ends when it is over.
    /// </summary>
    public interface IExplosionInstruction
    {
        IEnumerator Do(Slot center);
    }
}
