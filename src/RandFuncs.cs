/// <summary>
/// Random helpers on UnityEngine.Random, so runs with a fixed seed repeat.
/// </summary>
public static class RandFuncs
{
    /// <summary>
    /// Picks an index with probability proportional to its weight. Weights of 0 or less are never
    /// picked; when no weight is positive the pick is uniform.
    /// </summary>
    public static int Sample(float[] weights)
    {
        float total = 0f;
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] > 0f)
            {
                total += weights[i];
            }
        }

        if (total <= 0f)
        {
            return UnityEngine.Random.Range(0, weights.Length);
        }

        float point = UnityEngine.Random.value * total;
        int last = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] <= 0f)
            {
                continue;
            }
            last = i;
            if (point < weights[i])
            {
                return i;
            }
            point -= weights[i];
        }
        return last;
    }
}
