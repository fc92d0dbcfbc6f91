/*
 * Extension methods that filter any sequence by returning positions or adjacent pairs instead of
 * the items themselves.
 */
using System;
using System.Collections.Generic;

namespace MantaNet.Utility.LinqExtensions
{
    static class Where
    {
        /// <summary>
        /// Returns the first index of a matching predicate
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns>The first index matching the predicate, or -1 if not found.</returns>
        internal static int IndexWhere<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            using (var items = source.GetEnumerator())
            {
                int idx = 0;
                while (items.MoveNext())
                {
                    if (predicate(items.Current)) return idx;
                    ++idx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Lazily yields each zero-based position whose item matches: for [3,8,5,8] with x == 8 it
        /// yields 1 and 3.
        /// </summary>
        internal static IEnumerable<int> IndexesWhere<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            var items = source.GetEnumerator();
            int idx = 0;
            while (items.MoveNext())
            {
                if (predicate(items.Current))
                    yield return idx;
                ++idx;
            }
        }

        /// <summary>
        /// Walks the sequence once and yields each consecutive pair (previous, current) that the
        /// predicate accepts. For [1,2,5,6] with (a,b) =&gt; b - a == 1 it yields (1,2) and (5,6).
        /// An empty or one-item sequence yields nothing.
        /// </summary>
        internal static IEnumerable<Tuple<TSource, TSource>> AdjacentPairWhere<TSource>(this IEnumerable<TSource> source, Func<TSource, TSource, bool> predicate)
        {
            var enumerator = source.GetEnumerator();
            TSource current = default(TSource);
            bool firstTaken = false;
            if (!enumerator.MoveNext()) yield break;
            while (true)
            {
                TSource previous;
                // The first item seeds previous; after that, previous is the item read on the last
                // pass.
                if (!firstTaken)
                {
                    previous = enumerator.Current;
                    firstTaken = true;
                }
                else
                {
                    previous = current;
                }
                if (!enumerator.MoveNext()) break;
                current = enumerator.Current;
                if (predicate(previous, current))
                yield return new Tuple<TSource, TSource>(previous, current);
            }
        }

    }
}
