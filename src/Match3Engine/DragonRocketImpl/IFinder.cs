using System.Collections.Generic;

namespace Match3Engine.DragonRocketImpl
{
    /// <summary>
    /// Finds board items of one kind for the rocket to aim at.
    /// </summary>
    public interface IFinder<T>
    {
        /// <summary>
        /// Adds up to count items to result, picked at random among those found.
        /// </summary>
        void Get(ref List<T> result, int count, FieldAssistant field);

        void Destroy();
    }
}
