using System;
using System.Collections.Generic;

/// <summary>
/// A list over an array that grows as needed.
/// </summary>
public class FastArray<T>
{
    private T[] items;

    public FastArray(int capacity)
    {
        items = new T[capacity];
    }

    public int Count { get; private set; }

    public T this[int index]
    {
        get
        {
            return items[index];
        }
    }

    public void Add(T item)
    {
        AddAt(item, Count);
    }

    /// <summary>
    /// Inserts the item at index, moving the later items up by one.
    /// </summary>
    public void AddAt(T item, int index)
    {
        if (Count == items.Length)
        {
            Array.Resize(ref items, Math.Max(4, items.Length * 2));
        }
        Array.Copy(items, index, items, index + 1, Count - index);
        items[index] = item;
        Count++;
    }

    /// <summary>
    /// Removes the first occurrence of the item; false when it is absent.
    /// </summary>
    public bool Remove(T item)
    {
        int index = Array.IndexOf(items, item, 0, Count);
        if (index < 0)
        {
            return false;
        }
        Count--;
        Array.Copy(items, index + 1, items, index, Count - index);
        items[Count] = default(T);
        return true;
    }

    public void Clear()
    {
        Array.Clear(items, 0, Count);
        Count = 0;
    }

    public void Sort(Comparison<T> comparison)
    {
        Array.Sort(items, 0, Count, Comparer<T>.Create(comparison));
    }
}
