using System;
using System.Collections.Generic;

namespace Match3Engine.Core.Filtering
{
    /// <summary>
    /// Keeps the items that pass a test, each turned into what the cast makes of it.
    /// </summary>
    public class CastFilter<TSource, TResult>
    {
        private readonly Func<TSource, bool> _predicate;
        private readonly Func<TSource, TResult> _cast;

        public CastFilter(Func<TSource, bool> predicate, Func<TSource, TResult> cast)
        {
            _predicate = predicate;
            _cast = cast;
        }

        /// <summary>
        /// Appends the cast of every passing item of source to result, in order.
        /// </summary>
        public void Filtrate(ref List<TResult> result, List<TSource> source)
        {
            for (int i = 0; i < source.Count; i++)
            {
                if (_predicate(source[i]))
                {
                    result.Add(_cast(source[i]));
                }
            }
        }
    }
}
