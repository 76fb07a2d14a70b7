/*
 * Sequence helpers: an empty sequence, a lazy pass that calls an action on each item as it is
 * enumerated, and eager loops with or without an index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenvoRix.Promises {
    public static class EnumerableExt {
        public static IEnumerable<T> Empty<T>() {
            return new T[0];
        }

        /// <summary>
        /// Nothing runs until the result is enumerated, and enumerating it twice calls fn twice per
        /// item.
        /// </summary>
        public static IEnumerable<T> LazyEach<T>(this IEnumerable<T> source, Action<T> fn) {
            foreach (var item in source) {
                fn(item);
                yield return item;
            }
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T> fn) {
            foreach (var item in source) {
                fn(item);
            }
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T, int> fn) {
            // The index starts at zero, so items get 0, 1, 2 in enumeration order.
            var i = 0;
            foreach (var item in source) {
                fn(item, i);
                i++;
            }
        }
    }
}
