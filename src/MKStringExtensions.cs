/*
 * String helpers for zero-padding integers, formatting seconds as a clock string, and finding a
 * string's position in a list or array.
 */
using System.Collections.Generic;

public class MKStringExtensions
{
    public static string IntToString(int i_Value, int i_Len)
    {
        string result = string.Empty + i_Value;
        // Adds leading zeros until the length reaches i_Len; longer results stay as they are, e.g.
        // (7, 2) gives 07 and (123, 2) gives 123.
        while (result.Length < i_Len)
        {
            result = "0" + result;
        }
        return result;
    }

    public static string IntToTime(int i_Value)
    {
        string result = string.Empty;

        // Example: 3725 seconds gives h 1, m 2, s 5, so 01:02:05; below an hour the hours are left
        // out, so 125 gives 02:05.
        int h = i_Value / 3600;
        int m = (i_Value - h * 60 * 60) / 60;
        int s = i_Value % 60;
        if (h > 0)
        {
            result = IntToString(h, 2) + ":";
        }

        result = result + IntToString(m, 2) + ":" + IntToString(s, 2);
        return result;
    }

    public static int GetStringIndex(List<string> i_Strings, string i_Value)
    {
        for (int i = 0; i < i_Strings.Count; i++)
        {
            // Returns the first match, or -1 if there is none; Equals is called on i_Value, so it
            // must not be null.
            if (i_Value.Equals(i_Strings[i]))
            {
                return i;
            }
        }
        return -1;
    }

    public static int GetStringIndex(string[] aStrings, string aValue)
    {
        for (int i = 0; i < aStrings.Length; i++)
        {
            if (aValue.Equals(aStrings[i]))
            {
                return i;
            }
        }
        return -1;
    }
}
