using System;
using UnityEngine;

/// <summary>
/// A scroll list that recycles a fixed set of item objects: when an item scrolls out it moves to
/// the other end, and OnEventUpdateData asks for the data it now shows.
/// </summary>
public class UIDraggableCircularPanel : MonoBehaviour
{
    /// <summary>
    /// One recycled item: the data index it shows and its index among the item objects.
    /// </summary>
    public class Item
    {
        public int offsetIndex;
        public int originalControlArrayIndex;
    }

    public class OnEventUpdateDataParam
    {
        public int offsetIndex;
        public int controlOriginalArrayIndex;
    }

    public delegate void OnEventUpdateDataCallback(OnEventUpdateDataParam e);

    public OnEventUpdateDataCallback OnEventUpdateData;

    public UIPanel Panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    public FastArray<Item> Items { get; private set; }

    /// <summary>
    /// Number of data entries in the list.
    /// </summary>
    public int ItemOffsetCount { get; private set; }

    public int CurrentFirstIndex { get; private set; }

    public bool IsMoving { get; private set; }

    public bool IsPressed { get; private set; }

    public float MaximumScrollBounds
    {
        get { throw new NotImplementedException(); }
    }

    public void SetItemCount(int count, float scroll, bool refresh)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Asks again for the data of every item shown.
    /// </summary>
    public void Refresh()
    {
        throw new NotImplementedException();
    }

    public int Value2Offset(int index)
    {
        throw new NotImplementedException();
    }

    public float CalcCenterScrollPos(int index)
    {
        throw new NotImplementedException();
    }

    public float CalcScrollBoundsDefault(float scroll)
    {
        throw new NotImplementedException();
    }

    public void SetScroll(float scroll, bool refresh)
    {
        throw new NotImplementedException();
    }

    public void SetAnimateScroll(float scroll)
    {
        throw new NotImplementedException();
    }
}
