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

    /// <summary>
    /// The item objects, the children of this object, in order.
    /// </summary>
    public FastArray<Item> Items { get; private set; }

    /// <summary>
    /// What an item's name adds to the data index it shows: an item is named
    /// (offsetIndex + ItemOffsetCount), the number of item objects, so a shown item's name never
    /// equals the name of an item object of the view file (0..n-1).
    /// </summary>
    public int ItemOffsetCount { get; private set; }

    /// <summary>
    /// The data index of the first item.
    /// </summary>
    public int CurrentFirstIndex { get; private set; }

    /// <summary>
    /// Number of data entries in the list.
    /// </summary>
    private int count;

    /// <summary>
    /// The items wait for their data until OnEventUpdateData is set.
    /// </summary>
    private bool isRefreshPending;

    /// <summary>
    /// Height of an item; scroll positions are in the same unit (pixels).
    /// </summary>
    public float ItemSize = 126f;

    /// <summary>
    /// Height of the area that the panel shows.
    /// </summary>
    public float ViewSize = 504f;

    private float scroll;

    /// <summary>
    /// Where SetAnimateScroll moves the list to while IsMoving.
    /// </summary>
    private float scrollTarget;

    public bool IsMoving { get; private set; }

    public bool IsPressed { get; private set; }

    public float MaximumScrollBounds
    {
        get { return Math.Max(0f, count * ItemSize - ViewSize); }
    }

    /// <summary>
    /// Sets the number of data entries and shows them from the scroll position; the items beyond
    /// the last entry are hidden. refresh asks for the data of the items shown, at once or, while
    /// OnEventUpdateData is not set yet, in the next frame that it is.
    /// </summary>
    public void SetItemCount(int count, float scroll, bool refresh)
    {
        if (Items == null)
        {
            Items = new FastArray<Item>(transform.childCount);
            for (int i = 0; i < transform.childCount; i++)
            {
                Items.Add(new Item { originalControlArrayIndex = i });
            }
            ItemOffsetCount = Items.Count;
        }
        this.count = count;
        SetScroll(scroll, refresh);
    }

    /// <summary>
    /// Asks again for the data of every item shown.
    /// </summary>
    public void Refresh()
    {
        isRefreshPending = (OnEventUpdateData == null);
        if (isRefreshPending || Items == null)
        {
            return;
        }
        for (int i = 0; i < Items.Count; i++)
        {
            Item item = Items[i];
            if (item.offsetIndex < count)
            {
                OnEventUpdateData(new OnEventUpdateDataParam { offsetIndex = item.offsetIndex, controlOriginalArrayIndex = item.originalControlArrayIndex });
            }
        }
    }

    void Update()
    {
        if (isRefreshPending)
        {
            Refresh();
        }
        if (IsMoving)
        {
            // Eases towards the target and stops within a pixel of it; the items ask for their
            // data only when the first entry shown changes.
            float next = scroll + (scrollTarget - scroll) * Math.Min(1f, 10f * Time.deltaTime);
            if (Math.Abs(scrollTarget - next) < 1f)
            {
                next = scrollTarget;
                IsMoving = false;
            }
            SetScroll(next, (int)(next / ItemSize) != CurrentFirstIndex);
        }
    }

    /// <summary>
    /// The data offset of an entry index: the list does not wrap, so an index is its own offset.
    /// </summary>
    public int Value2Offset(int index)
    {
        return index;
    }

    /// <summary>
    /// The scroll position that puts the entry in the middle of the area shown.
    /// </summary>
    public float CalcCenterScrollPos(int index)
    {
        return index * ItemSize + ItemSize / 2f - ViewSize / 2f;
    }

    /// <summary>
    /// The scroll position kept within 0 and MaximumScrollBounds.
    /// </summary>
    public float CalcScrollBoundsDefault(float scroll)
    {
        return Math.Min(Math.Max(scroll, 0f), MaximumScrollBounds);
    }

    /// <summary>
    /// Shows the entries from the scroll position at once.
    /// </summary>
    public void SetScroll(float scroll, bool refresh)
    {
        this.scroll = scroll;
        CurrentFirstIndex = (int)(scroll / ItemSize);
        for (int i = 0; i < Items.Count; i++)
        {
            Item item = Items[i];
            item.offsetIndex = CurrentFirstIndex + i;
            GameObject go = transform.GetChild(item.originalControlArrayIndex).gameObject;
            go.name = (item.offsetIndex + ItemOffsetCount).ToString();
            go.SetActive(item.offsetIndex < count);
        }
        if (refresh)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Moves the list to the scroll position over the next frames.
    /// </summary>
    public void SetAnimateScroll(float scroll)
    {
        scrollTarget = scroll;
        IsMoving = true;
    }
}
