/*
 * Decides whether a new password is too close to the current one by working out the Levenshtein
 * edit distance between the two and comparing it with a fixed threshold.
 */
namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    public static class PasswordSimilarity
    {
        /// <summary>
        /// A distance of 3 or less counts as too similar.
        /// </summary>
        public const int MINIMUM_DIFFERENCE = 4;

        public static bool IsTooSimilar(string currentPassword, string newPassword)
        {
            // A null password is treated as empty. For example, "secret1" to "secret12" is one
            // insertion, and 1 < 4, so the result is true.
            return ComputeLevenshteinDistance(currentPassword ?? string.Empty, newPassword ?? string.Empty) < MINIMUM_DIFFERENCE;
        }

        public static int ComputeLevenshteinDistance(string source, string target)
        {
            if (string.IsNullOrEmpty(source))
                return string.IsNullOrEmpty(target) ? 0 : target.Length;
            if (string.IsNullOrEmpty(target)) return source.Length;
            // Cell [i, j] holds the fewest edits that turn the first i characters of source into
            // the first j characters of target. Row 0 and column 0 are pure insertions or
            // deletions.
            var matrix = new int[source.Length + 1, target.Length + 1];
            for (var rowIndex = 0; rowIndex <= source.Length; rowIndex++)
                matrix[rowIndex, 0] = rowIndex;
            for (var columnIndex = 0; columnIndex <= target.Length; columnIndex++)
                matrix[0, columnIndex] = columnIndex;
            for (var rowIndex = 1; rowIndex <= source.Length; rowIndex++)
            for (var columnIndex = 1; columnIndex <= target.Length; columnIndex++)
            {
                var cost = source[rowIndex - 1] == target[columnIndex - 1] ? 0 : 1;
                // The cell takes the cheapest of deleting, inserting, or substituting (free when
                // the characters match). "cat" to "cut" ends at 1.
                matrix[rowIndex, columnIndex] = Math.Min(
                    Math.Min(
                        matrix[rowIndex - 1, columnIndex] + 1,
                        matrix[rowIndex, columnIndex - 1] + 1),
                    matrix[rowIndex - 1, columnIndex - 1] + cost);
            }

            return matrix[source.Length, target.Length];
        }
    }
}
