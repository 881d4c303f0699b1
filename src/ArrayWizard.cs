using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers for the fixed-size arrays the puzzle keeps its ids in: each returns a new array.
/// </summary>
public static class ArrayWizard
{
    /// <summary>
    /// Copies the whole array on each call, so adding n items one at a time costs O(n²) element
    /// copies.
    /// </summary>
    public static T[] Add<T>(T[] array, T item)
    {
        T[] result = new T[array.Length + 1];
        Array.Copy(array, result, array.Length);
        result[array.Length] = item;
        return result;
    }

    /// <summary>
    /// Drops every element equal to item under the default comparer, not just the first; an absent
    /// item gives a same-length copy.
    /// </summary>
    public static T[] Remove<T>(T[] array, T item)
    {
        return Array.FindAll(array, x => !EqualityComparer<T>.Default.Equals(x, item));
    }

    public static T[] Merge<T>(T[] first, T[] second)
    {
        T[] result = new T[first.Length + second.Length];
        Array.Copy(first, result, first.Length);
        Array.Copy(second, 0, result, first.Length, second.Length);
        return result;
    }

    public static bool Contains<T>(T[] array, T item)
    {
        return IndexOf(array, item) >= 0;
    }

    public static int IndexOf<T>(T[] array, T item)
    {
        return Array.IndexOf(array, item);
    }

    /// <summary>
    /// Applies "+", "-", "*" or "/" with the value to every element.
    /// </summary>
    public static int[] MassOperation(int[] array, string operation, int value)
    {
        // An unknown operation copies elements unchanged; "/" truncates toward zero (-7 / 2 is -3)
        // and throws DivideByZeroException when value is 0.
        int[] result = new int[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            switch (operation)
            {
                case "+": result[i] = array[i] + value; break;
                case "-": result[i] = array[i] - value; break;
                case "*": result[i] = array[i] * value; break;
                case "/": result[i] = array[i] / value; break;
                default: result[i] = array[i]; break;
            }
        }
        return result;
    }
}
