using System;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Extension methods for arrays
    /// </summary>
    public static class ArrayUtils
    {
        /// <summary>
        /// Converts entire contents of array to string representations
        /// </summary>
        /// <param name="input">Source array</param>
        /// <returns>Resulting string array</returns>
        public static string[] ConvertToString(this object[] input)
        {
            // Null elements become empty strings rather than throwing; a null array itself is
            // passed straight to Array.ConvertAll.
            return Array.ConvertAll(input, new Converter<object, string>(ConvertToString));
        }

        /// <summary>
        /// Joins two arrays of type T
        /// </summary>
        /// <typeparam name="T">The type of the array to concatenate</typeparam>
        /// <param name="x">First array</param>
        /// <param name="y">Second array</param>
        /// <returns></returns>
        public static T[] JoinArray<T>(Array x, Array y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x is null");
            }

            if (y == null)
            {
                throw new ArgumentNullException("y is null");
            }

            // The element types of x and y must be assignable to T, otherwise Array.Copy throws.
            // Example: lengths 3 and 2 give a 5-element result with y starting at index 3.
            Int32 length1 = x.Length;
            Int32 length2 = y.Length;
            T[] z = new T[length1 + length2];

            // Copy x into first part of z
            Array.Copy(x, z, length1);
            // Copy y into second part of z
            Array.Copy(y, 0, z, length1, length2);

            return z;
        }

        private static string ConvertToString(object obj)
        {
            return obj != null ? obj.ToString() : string.Empty;
        }
    }
}
