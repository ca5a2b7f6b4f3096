/*
 * Combines the hash codes of two or three values. It starts from 17 and, for each value in order,
 * multiplies by 23 and adds that value's hash.
 */
namespace MELLALOR.ASM
{
    internal static class HashCodeHelper
    {
        public static int GetHash(object v1, object v2)
        {
            int hash = 17;
            // Doubles passed here are boxed and use their own GetHashCode. Overflow wraps in the
            // default unchecked context instead of throwing.
            hash = hash * 23 + v1.GetHashCode();
            hash = hash * 23 + v2.GetHashCode();

            return hash;
        }
        public static int GetHash(object v1, object v2, object v3)
        {
            int hash = 17;
            hash = hash * 23 + v1.GetHashCode();
            hash = hash * 23 + v2.GetHashCode();
            hash = hash * 23 + v3.GetHashCode();

            return hash;
        }
    }
}
