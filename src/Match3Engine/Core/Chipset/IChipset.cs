using System.Collections.Generic;

namespace Match3Engine.Core.Chipset
{
    /// <summary>
    /// The chip ids a level's generators draw from, each with a weight. Extra chips (goal pieces
    /// such as acorns or juice) are drawn by GetRandomChipId only.
    /// </summary>
    public interface IChipset
    {
        void AddChip(int num, int weight);

        void AddExtraChip(int num, int weight);

        void RemoveChip(int num);

        bool HasChip(int num);

        float GetProbability(int num);

        void SetProbability(int num, float weight);

        void Clear();

        int GetRandomChipId();

        int GetRandomSimpleChipId();

        /// <summary>
        /// The base chips with their weights, in the order they were added.
        /// </summary>
        List<KeyValuePair<int, float>> GetColorWeightlist();
    }
}
