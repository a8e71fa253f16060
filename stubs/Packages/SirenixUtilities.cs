// Stands in for the Odin Inspector utilities (Sirenix.Utilities) extension methods the game's
// scripts call: IsNullOrEmpty on collections, IsNullOrWhitespace on strings.
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class SirenixExtensions
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;

        public static bool IsNullOrWhitespace(this string str) => string.IsNullOrWhiteSpace(str);
    }
}
