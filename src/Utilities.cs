using System;

internal static class Utilities
{
    /// <summary>
    /// Turns a version text such as "Ver0.8.10" into a number that compares as versions do: each
    /// dotted part below 1000 weighs a thousand times the next, so Ver0.8.10 is above Ver0.8.9.
    /// A text with no digits is 0.
    /// </summary>
    public static long VersionNumber(string version)
    {
        long number = 0;
        int start = version == null ? -1 : version.IndexOfAny("0123456789".ToCharArray());
        if (start < 0)
        {
            return 0;
        }
        string[] parts = version.Substring(start).Split('.');
        for (int i = 0; i < 4; i++)
        {
            long part;
            number *= 1000;
            if (i < parts.Length && long.TryParse(parts[i], out part))
            {
                number += part;
            }
        }
        return number;
    }
}
