namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Comparison of secret bytes whose running time does not depend on where they differ.
    /// </summary>
    public static class ConstantTime
    {
        public static bool Equals(byte[] left, byte[] right)
        {
            if (left == null || right == null) return left == right;
            if (left.Length != right.Length) return false;

            int difference = 0;
            for (int i = 0; i < left.Length; i++)
            {
                difference |= left[i] ^ right[i];
            }
            return difference == 0;
        }
    }
}
