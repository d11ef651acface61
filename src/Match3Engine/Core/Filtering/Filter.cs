using System;
using System.Collections.Generic;

namespace Match3Engine.Core.Filtering
{
    /// <summary>
    /// Keeps the items that pass a test.
    /// </summary>
    public class Filter<T>
    {
        private readonly Func<T, bool> _predicate;

        public Filter(Func<T, bool> predicate)
        {
            _predicate = predicate;
        }

        /// <summary>
        /// Appends the passing items of source to result, in order.
        /// </summary>
        public void Filtrate(ref List<T> result, List<T> source)
        {
            for (int i = 0; i < source.Count; i++)
            {
                if (_predicate(source[i]))
                {
                    result.Add(source[i]);
                }
            }
        }
    }
}
