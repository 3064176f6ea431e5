/*
 * Calls an action once for every index vector of an array of any rank, using ArrayTraverse as an
 * odometer over the dimensions. The same Position array is passed to each call and then advanced,
 * so an action that keeps indices must copy them.
 */
using System;

namespace GarveDex.Utilities.ArrayExtensions
{
    /// <summary>
    /// http://stackoverflow.com/questions/1817855/c-sharp-multidimensional-array-linq
    /// </summary>
   public static class ArrayExtensions
    {
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            if (array.LongLength == 0) return;
            ArrayTraverse walker = new ArrayTraverse(array);
            do action(array, walker.Position);
            while (walker.Step());
        }
    }

    internal class ArrayTraverse
    {
        public int[] Position;
        private int[] maxLengths;

        public ArrayTraverse(Array array)
        {
            maxLengths = new int[array.Rank];
            for (int i = 0; i < array.Rank; ++i)
            {
                maxLengths[i] = array.GetLength(i) - 1;
            }
            Position = new int[array.Rank];
        }

        /// <summary>
        /// Dimension 0 turns fastest: for a 2x3 array the order is
        /// [0,0],[1,0],[0,1],[1,1],[0,2],[1,2], and the method returns false once every index sits
        /// at its maximum.
        /// </summary>
        public bool Step()
        {
            for (int i = 0; i < Position.Length; ++i)
            {
                if (Position[i] < maxLengths[i])
                {
                    Position[i]++;
                    for (int j = 0; j < i; j++)
                    {
                        Position[j] = 0;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
