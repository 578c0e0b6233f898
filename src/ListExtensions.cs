/*
 * Shuffles any list in place.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    // Fisher-Yates alghoritm
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // The int Range excludes its max, so i + 1 lets element i stay put, for example 0..2
            // when i is 2.
            int randomIndex = Random.Range(0, i + 1);

            T temp = list[i];
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }
}
