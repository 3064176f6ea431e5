/*
 * Exchanges two variables' values through a temporary, for any type T.
 */
namespace GarveDex.Utilities.GenericUtils
{
    public static class SwapUtills
    {
        public static void Swap<T>(ref T left, ref T right)
        {
            T tmp = left;
            left = right;
            right = tmp;
        }
    }
}
