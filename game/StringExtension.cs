/*
 * Formats an int as short text with a thousands suffix.
 */
using UnityEngine;

static class StringExtension
{
    public static string[] formatting = new string[] { "", "k", "m", "b", "t", "q", "Q", "u", "U", "p", "P", "s", "S", "r", "R", "c", "C", "x", "X" };

    public static string ToCurrency(this int value)
    {
        if (value < 1000)
            return value.ToString("F0");

        int index = 0;
        double temp = value;

        // Example: 1234567 becomes 1234.567, then 1.234567 with index 2, giving "1.23m".
        while (temp >= 1000d)
        {
            temp /= 1000d;
            index++;
            if (index >= formatting.Length) return value.ToString("e2");
        }

        return temp.ToString("F2") + formatting[index];
    }
}
