/*
 * Small integer helpers: parity tests, and conversion to Roman numerals by greedy subtraction over
 * a descending table that includes subtractive pairs such as CM and IV.
 */
using System;
using System.Linq;
using System.Text;

//System.ValueTuple has the following limitation: value tuples cannot be serialized to XML

namespace GarveDex.Utilities.NumericalUtils
{
    public static class NumberUtils
    {
        public static Boolean IsOdd(int number)
        {
            // Testing against zero rather than one keeps negative numbers right, since -3 % 2 is
            // -1.
            return (number % 2 != 0);
        }

        public static Boolean IsEven(int number)
        {
            return (number % 2 == 0);
        }

        private static (int, string)[] romanMap =
       {
        (1000, "M"),
        (900, "CM"),
        (500, "D"),
        (400, "CD"),
        (100, "C"),
        (90, "XC"),
        (50, "L"),
        (40, "XL"),
        (10, "X"),
        (9, "IX"),
        (5, "V"),
        (4, "IV"),
        (1, "I")
    };

        public static string IntegerToRoman(int number)
        {
            // Only values from 1 to 3999 convert; anything else gives an empty string.
            if (number <= 0 || number > 3999)
                return string.Empty;

            var sb = new StringBuilder();
            // For example, 1994: M leaves 994, CM leaves 94, XC leaves 4 and IV leaves 0, giving
            // MCMXCIV.
            foreach (var (key, value) in romanMap)
            {
                // Add as many values as possible for the current key
                for (; number >= key; number -= key)
                {
                    sb.Append(value);
                }
            }

            return sb.ToString();
        }
    }
}
