/*
 * Concatenates two arrays into a new array, with first's elements followed by second's.
 */
using System;

public static class CollectionUtility
{
    public static DataType[] MergeArrays<DataType>(DataType[] first, DataType[] second)
    {
        int length = first.Length + second.Length;
        DataType[] merged = new DataType[length];
        first.CopyTo(merged, 0);
        second.CopyTo(merged, first.Length);
        return merged;
    }
}
