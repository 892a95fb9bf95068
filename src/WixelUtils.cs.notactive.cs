/*
 * Gives a BetterList a prefix array of a requested length.
 */
using System.Xml.Serialization;
using UnityEngine;

public static class BetterListExtension
{
    /// <summary>
    /// Copies the first length items when length is greater than 0 and less than the buffer length.
    /// Otherwise it returns the list's own buffer rather than a copy, unused slots included. For
    /// example, length 6 with a buffer of 8 gives a new 6-item array.
    /// </summary>
    public static T[] SubArray<T>(this BetterList<T> b, int length)
    {
        if (length > 0 && length < b.buffer.Length)
        {
            T[] ret = new T[length];
            for (int i = 0; i < length; i++)
                ret[i] = b.buffer[i];
            return ret;
        }

        return b.buffer;
    }
}
