/*
 * Implements a recycled scrolling list on an NGUI draggable panel. Only a small pool of row
 * objects is built, sized to the visible lines plus two, and each row is moved and rebound as the
 * panel scrolls. Rows are kept both in mList order and as a chain through Prev/Next. When
 * UpdateCurrentPosition sees the visible range pass the pool's ends, TailToHead or HeadToTail
 * moves one row across, and all rows are then renumbered. Each row's Index is a line number, so in
 * Init2 a cell's index is Index * CellLineCount + slot. Two hidden "_first"/"_last" markers span
 * every line, so bounds and spring-back cover the whole content.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ListItemBase
{
    public ListItemBase Prev;

    public ListItemBase Next;

    public ListItemBase()
    {
        // Both links start null; Init, Init2, MakeItemCell and the rotation methods set them.
        Prev = (Next = null);
    }
}

[Serializable]
public class UIListItem : ListItemBase
{
    public GameObject Target;

    public int Index;

    public UIListItem()
    {
        // -1 marks a row with no line yet, so the first SetIndex(0) is not skipped by the equality
        // check.
        Index = -1;
        Target = null;
    }

    public void SetIndex(int index)
    {
        if (Index != index)
        {
            Index = index;
            if (Target != null)
            {
                cUIScrollListBase component = Target.GetComponent<cUIScrollListBase>();
                component.ListItem = this;
            }
        }
    }
}

public class UIDraggablePanel2 : UIDraggablePanel
{
    [SerializeField]
    private List<UIListItem> mList = new List<UIListItem>();

    public UIGrid Grid;

    /// <summary>
    /// Total number of cells; 10 cells at 3 per line gives ItemCount 4.
    /// </summary>
    private int ItemCellCount;

    /// <summary>
    /// Number of lines (rows) in the whole list, of which only mMinMakeCount are ever pooled.
    /// </summary>
    private int ItemCount;

    /// <summary>
    /// Cells per row, read from the template's lineCell array in Init2.
    /// </summary>
    private int CellLineCount;

    public GameObject TemplatePrefab;

    public Transform mFirstTemplate;

    public Transform mLastTemplate;

    public GameObject mNoneBackGround;

    public bool horizonal;

    private Vector3 mStartPosition;

    /// <summary>
    /// Pool size: visible lines from the clip range plus two, one spare row for a partly shown line
    /// at each edge.
    /// </summary>
    [SerializeField]
    private int mMinMakeCount;

    /// <summary>
    /// Panel position at init; the panel's current offset from it is the scroll distance.
    /// </summary>
    private Vector3 mFirstPosition;

    private int mCurrentIndex;

    /// <summary>
    /// Scroll offset from the previous UpdateCurrentPosition call, compared with the new one to
    /// tell scroll direction.
    /// </summary>
    private Vector3 mPrevPosition;

    private ChangeIndexDelegate mCallback;

    private ChangeIndexDelegate2 mCallback2;

    public EndPositionDelegate onEndPositionCallback;

    /// <summary>
    /// Added to the computed head line in the horizontal, scrolling-back branch only.
    /// </summary>
    public int preHeadDisCount;

    /// <summary>
    /// While true, SetUIScrollListBaseIndex returns at once, so rebinding triggered while Init2
    /// resets position and templates does nothing.
    /// </summary>
    public bool m_doInit = false;

    private bool m_firstInit = false;

    public List<UIListItem> List
    {
        get
        {
            return mList;
        }
    }

    public UIListItem Head
    {
        get
        {
            return (mList.Count <= 0) ? null : mList[0];
        }
    }

    public UIListItem Tail
    {
        get
        {
            return (mList.Count <= 0) ? null : mList[mList.Count - 1];
        }
    }

    /// <summary>
    /// Moves the last row to the front in both the list and the chain, so [A,B,C] becomes [C,A,B];
    /// with zero or one row nothing changes.
    /// </summary>
    public void TailToHead()
    {
        UIListItem tail = Tail;
        if (tail != null && (object)tail != Head)
        {
            if (tail.Prev != null)
            {
                tail.Prev.Next = null;
            }
            tail.Next = Head;
            tail.Prev = null;
            Head.Prev = tail;
            mList.RemoveAt(mList.Count - 1);
            mList.Insert(0, tail);
        }
    }

    public void HeadToTail()
    {
        UIListItem head = Head;
        if (head != null && (object)head != Tail)
        {
            head.Next.Prev = null;
            head.Next = null;
            head.Prev = Tail;
            Tail.Next = head;
            mList.RemoveAt(0);
            mList.Add(head);
        }
    }

    /// <summary>
    /// Bounds are measured between the two marker transforms, not the pooled rows, so they cover
    /// all lines; the result is cached until mCalculatedBounds is cleared.
    /// </summary>
    public override Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds2(mTrans, mFirstTemplate, mLastTemplate);
            }
            return mBounds;
        }
    }

    /// <summary>
    /// Base setup runs from Start instead, so it happens only once even when Start is called
    /// directly.
    /// </summary>
    public override void Awake()
    {
    }

    public override void Start()
    {
        // A null mTrans means the base has not run yet; Init2 and MakeItemCell call Start to make
        // sure it has before touching mTrans.
        if (mTrans == null)
        {
            base.Awake();
            base.Start();
        }
    }

    /// <summary>
    /// Searches the pooled rows for the line holding the cell. With CellLineCount 3, a row with
    /// Index 4 covers cells 12..14, so cell 13 gives slot 1. Returns null when that line is not in
    /// the pool.
    /// </summary>
    public T GetCellViewController<T>(int cellItemIndex) where T : UI2_CellViewController
    {
        for (int i = 0; i < mList.Count; i++)
        {
            cUIScrollListBase component = mList[i].Target.GetComponent<cUIScrollListBase>();
            int index = mList[i].Index;
            int num = index * CellLineCount;
            int num2 = num + (CellLineCount - 1);
            if (num <= cellItemIndex && cellItemIndex <= num2)
            {
                int num3 = (cellItemIndex - num) % CellLineCount;
                return component.lineCell[num3].GetComponent<T>();
            }
        }
        return null;
    }

    /// <summary>
    /// Captures the panel's rest position, which Init and Init2 copy into mFirstPosition and
    /// mPrevPosition.
    /// </summary>
    public void PanelInit()
    {
        mStartPosition = mTrans.localPosition;
    }

    /// <summary>
    /// Variant with one binding per row: count is the line count, and callback binds each row
    /// directly.
    /// </summary>
    public void Init(int count, ChangeIndexDelegate callback)
    {
        mCallback = callback;
        mFirstPosition = mStartPosition;
        mPrevPosition = mStartPosition;
        ItemCount = count;
        SetTemplate(count);
        if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            mMinMakeCount = (int)((float)panel.clipRange.z / Grid.cellWidth);
        }
        else
        {
            mMinMakeCount = (int)((float)panel.clipRange.w / Grid.cellHeight);
        }
        mMinMakeCount += 2;
        int num = mMinMakeCount;
        GameObject gameObject = null;
        UIListItem uIListItem = null;
        // The pool is built only once; later calls reuse the same rows and only toggle them.
        if (mList.Count == 0)
        {
            for (int i = 0; i < num; i++)
            {
                gameObject = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
                UIDragPanelContents uIDragPanelContents = gameObject.AddComponent<UIDragPanelContents>();
                uIDragPanelContents.draggablePanel = this;
                UIListItem uIListItem2 = new UIListItem();
                uIListItem2.Target = gameObject;
                uIListItem2.SetIndex(i);
                mList.Add(uIListItem2);
                uIListItem2.Prev = uIListItem;
                uIListItem2.Next = null;
                if (uIListItem != null)
                {
                    uIListItem.Next = uIListItem2;
                }
                uIListItem = uIListItem2;
                mCallback(uIListItem2, i);
            }
        }
        for (int j = 0; j < mList.Count; j++)
        {
            // When there are fewer lines than pooled rows, the extra rows are hidden.
            mList[j].Target.SetActive(j < count);
        }
        mCurrentIndex = 0;
        UpdatePosition();
    }

    /// <summary>
    /// Rebinds every active cell through mCallback2 with its global cell index, without moving or
    /// renumbering rows; mCallback2 must already be set by Init2.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            cUIScrollListBase component = mList[i].Target.GetComponent<cUIScrollListBase>();
            if (!!component.gameObject.activeSelf)
            {
                for (int j = 0; j < CellLineCount; j++)
                {
                    if (!!component.lineCell[j].activeSelf)
                    {
                        int cellItemIndex = mList[i].Index * CellLineCount + j;
                        mCallback2(component.lineCell[j], cellItemIndex);
                    }
                }
            }
        }
    }

    public void Init2(int itemCellCount, ChangeIndexDelegate2 callback, CellActionDelegate cellCallback)
    {
        // The grid is turned off so it doesn't lay out the children itself; UpdatePosition places
        // rows by Index instead.
        Grid.enabled = false;
        m_doInit = true;
        Start();
        if (!m_firstInit)
        {
            PanelInit();
            m_firstInit = true;
            ResetPosition();
        }
        bool flag = itemCellCount == 0;
        if (mNoneBackGround != null)
        {
            if (mNoneBackGround.activeSelf != flag)
            {
                mNoneBackGround.SetActive(flag);
            }
        }
        // A row whose GameObject was destroyed outside this class makes the whole pool get
        // rebuilt.
        if (CheckClear())
        {
            RemoveAll();
        }
        ResetPosition();
        mCallback2 = callback;
        // Rows are bound by the internal binder, which fans out to each cell through mCallback2.
        mCallback = SetUIScrollListBaseIndex;
        mFirstPosition = mStartPosition;
        mPrevPosition = mStartPosition;
        ItemCellCount = itemCellCount;
        cUIScrollListBase component = TemplatePrefab.GetComponent<cUIScrollListBase>();
        CellLineCount = component.lineCell.Length;
        // Example: 10 cells at 3 per line gives ceil(3.33) = 4 lines.
        ItemCount = Mathf.CeilToInt((float)itemCellCount / (float)CellLineCount);
        SetTemplate(ItemCount);
        CaculationMinMakeCount();
        // Cell dragging is enabled only when itemCellCount is at least mMinMakeCount - 2; with a
        // pool of 6 it needs at least 4 cells.
        bool active = itemCellCount < mMinMakeCount - 2 ? false : true;
        if (mList.Count == 0)
        {
            MakeItemCell();
        }
        int count = mList.Count;
        UIListItem uIListItem = null;
        m_doInit = false;
        for (int i = 0; i < count; i++)
        {
            UIListItem uIListItem2 = mList[i];
            cUIScrollListBase component2 = uIListItem2.Target.GetComponent<cUIScrollListBase>();
            // Rows past the last needed line are hidden and left out of the chain.
            if (i >= ItemCount)
            {
                component2.SetActive(false);
                continue;
            }
            component2.SetActive(true);
            uIListItem2.SetIndex(i);
            for (int j = 0; j < CellLineCount; j++)
            {
                UI2_CellViewController component3 = component2.lineCell[j].GetComponent<UI2_CellViewController>();
                if (mMinMakeCount >= count)
                {
                    component2.lineCell[j].GetComponent<UIDragPanelContents>().enabled = active;
                }
                else
                {
                    component2.lineCell[j].GetComponent<UIDragPanelContents>().enabled = active;
                }
                component3.Init();
                component3.OnCallback = cellCallback;
            }
            uIListItem2.Prev = uIListItem;
            uIListItem2.Next = null;
            if (uIListItem != null)
            {
                uIListItem.Next = uIListItem2;
            }
            uIListItem = uIListItem2;
            mCallback(uIListItem2, i);
        }
        // Bound lines start at 0, matching the reset panel position.
        mCurrentIndex = 0;
        UpdatePosition();
    }

    /// <summary>
    /// Uses the same formula as Init: visible lines along the grid axis, plus two.
    /// </summary>
    public void CaculationMinMakeCount()
    {
        mMinMakeCount = ((Grid.arrangement != UIGrid.Arrangement.Horizontal) ? ((int)((float)panel.clipRange.w / Grid.cellHeight) + 2) : ((int)((float)panel.clipRange.z / Grid.cellWidth) + 2));
    }

    /// <summary>
    /// A Unity object that was destroyed compares equal to null, so this finds rows whose
    /// GameObject is gone; a null list counts as nothing to clear.
    /// </summary>
    public bool CheckClear()
    {
        if (mList == null)
        {
            return false;
        }
        for (int i = 0; i < mList.Count; i++)
        {
            if (mList[i].Target == null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates and chains the pool rows with Index 0..mMinMakeCount-1 and places them, but binds no
    /// data; Init2 binds afterwards.
    /// </summary>
    public void MakeItemCell()
    {
        Start();
        CaculationMinMakeCount();
        GameObject gameObject = null;
        UIListItem uIListItem = null;
        for (int i = 0; i < mMinMakeCount; i++)
        {
            gameObject = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            gameObject.name = string.Format("cell_{0}", i.ToString());
            gameObject.SetActive(true);
            UIListItem uIListItem2 = new UIListItem();
            uIListItem2.Target = gameObject;
            uIListItem2.SetIndex(i);
            mList.Add(uIListItem2);
            uIListItem2.Prev = uIListItem;
            uIListItem2.Next = null;
            if (uIListItem != null)
            {
                uIListItem.Next = uIListItem2;
            }
            uIListItem = uIListItem2;
        }
        UpdatePosition();
    }

    /// <summary>
    /// Marks the one matching cell as selected and clears the rest, across pooled rows only; cells
    /// at or past ItemCellCount are skipped.
    /// </summary>
    public void SelectTabItem(int cellItemIndex)
    {
        for (int i = 0; i < mList.Count; i++)
        {
            cUIScrollListBase component = mList[i].Target.GetComponent<cUIScrollListBase>();
            for (int j = 0; j < CellLineCount; j++)
            {
                int num = mList[i].Index * CellLineCount + j;
                if (ItemCellCount <= num)
                {
                    continue;
                }
                UI2_CellViewController component2 = component.lineCell[j].GetComponent<UI2_CellViewController>();
                if (num == cellItemIndex)
                {
                    component2.SetSelect(true);
                }
                else
                {
                    component2.SetSelect(false);
                }
            }
        }
    }

    /// <summary>
    /// For each cell the array is scanned until a match sets it selected; a cell with no match ends
    /// up unselected, and an empty array touches no cell.
    /// </summary>
    public void SelectTabItem(int[] cellItemIndex)
    {
        for (int i = 0; i < mList.Count; i++)
        {
            cUIScrollListBase component = mList[i].Target.GetComponent<cUIScrollListBase>();
            for (int j = 0; j < CellLineCount; j++)
            {
                int num = mList[i].Index * CellLineCount + j;
                UI2_CellViewController component2 = component.lineCell[j].GetComponent<UI2_CellViewController>();
                for (int k = 0; k < cellItemIndex.Length; k++)
                {
                    if (num == cellItemIndex[k])
                    {
                        component2.SetSelect(true);
                        break;
                    }
                    component2.SetSelect(false);
                }
            }
        }
    }

    private void SetUIScrollListBaseIndex(UIListItem item, int index)
    {
        if (m_doInit)
        {
            return;
        }
        cUIScrollListBase component = item.Target.GetComponent<cUIScrollListBase>();
        for (int i = 0; i < CellLineCount; i++)
        {
            int num = index * CellLineCount + i;
            if (num >= ItemCellCount)
            {
                component.lineCell[i].SetActive(false);
                continue;
            }
            if (!component.lineCell[i].activeSelf)
            {
                component.lineCell[i].SetActive(true);
            }
            mCallback2(component.lineCell[i], num);
        }
    }

    public void SetTemplate(int count)
    {
        if (mFirstTemplate == null)
        {
            GameObject gameObject = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            gameObject.SetActive(false);
            gameObject.name = "_first";
            mFirstTemplate = gameObject.transform;
        }
        if (mLastTemplate == null)
        {
            GameObject gameObject2 = NGUITools.AddChild(Grid.gameObject, TemplatePrefab);
            gameObject2.SetActive(false);
            gameObject2.name = "_last";
            mLastTemplate = gameObject2.transform;
        }
        mFirstTemplate.localPosition = Vector3.zero;
        mLastTemplate.localPosition = ((Grid.arrangement != UIGrid.Arrangement.Horizontal) ? new Vector3(0f, (0f - Grid.cellHeight) * (float)((count != 0) ? (count - 1) : 0), 0f) : new Vector3(Grid.cellWidth * (float)((count != 0) ? (count - 1) : 0), 0f, 0f));
        // Bounds are set directly so the cached value from the old markers isn't reused.
        mCalculatedBounds = true;
        mBounds = NGUIMath.CalculateRelativeWidgetBounds2(mTrans, mFirstTemplate, mLastTemplate);
        // Springs the panel back inside the new extent, running UpdateCurrentPosition when the
        // spring completes.
        Vector3 vector = panel.CalculateConstrainOffset(bounds.min, bounds.max);
        SpringPanel.Begin(panel.gameObject, mTrans.localPosition + vector, 13f, UpdateCurrentPosition);
    }

    /// <summary>
    /// Spring completion runs UpdateCurrentPosition, so the rows catch up after the panel settles;
    /// offsets of 0.001 or less count as already inside.
    /// </summary>
    public override bool RestrictWithinBounds(bool instant)
    {
        Vector3 vector = panel.CalculateConstrainOffset(bounds.min, bounds.max);
        if (vector.magnitude > 0.001f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                SpringPanel.Begin(panel.gameObject, mTrans.localPosition + vector, 13f, UpdateCurrentPosition);
            }
            else
            {
                MoveRelative(vector);
                mMomentum = Vector3.zero;
                mScroll = 0f;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// After the base moves the panel, the rows are recycled for the new position.
    /// </summary>
    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        base.SetDragAmount(x, y, updateScrollbars);
        UpdateCurrentPosition();
    }

    public void SetDragAmount(int itemIndex)
    {
        float x;
        float y;
        float num = itemIndex / CellLineCount;
        if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            x = (0f - num) * Grid.cellWidth - mTrans.localPosition.x;
            y = 0f;
        }
        else
        {
            x = 0f;
            y = (0f - num) * Grid.cellHeight - mTrans.localPosition.y;
        }
        MoveRelative(new Vector3(x, y, 0f));
    }

    /// <summary>
    /// Compares the scroll offset with the previous one to pick a direction, then computes the line
    /// that should sit at the pool's leading end. If it differs and stays in range, one row is
    /// rotated and the whole pool is renumbered around that line, so even a large jump gets
    /// consecutive indices.
    /// </summary>
    public void UpdateCurrentPosition()
    {
        Vector3 vector = mFirstPosition - mTrans.localPosition;
        if (Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            bool flag = vector.x <= mPrevPosition.x;
            if (flag)
            {
                int num = (int)(vector.x / Grid.cellWidth) + preHeadDisCount;
                num = Mathf.Clamp(num, 0, ItemCount - 1);
                if (Head != null && Head.Index != num && num <= ItemCount - mList.Count)
                {
                    TailToHead();
                    SetIndexHeadtoTail(num);
                    UpdatePosition();
                }
            }
            else
            {
                int num2 = (int)((vector.x + (float)panel.clipRange.z) / Grid.cellWidth);
                num2 = Mathf.Clamp(num2, 0, ItemCount - 1);
                if (Tail != null && Tail.Index != num2 && num2 >= mList.Count)
                {
                    HeadToTail();
                    SetIndexTailtoHead(num2);
                    UpdatePosition();
                }
            }
        }
        else
        {
            bool flag2 = vector.y > mPrevPosition.y;
            if (flag2)
            {
                int num3 = (int)((0f - vector.y) / Grid.cellHeight);
                num3 = Mathf.Clamp(num3, 0, ItemCount - 1);
                // The limit ItemCount - mList.Count keeps the pool from running past the last
                // line.
                if (Head != null && Head.Index != num3 && num3 <= ItemCount - mList.Count)
                {
                    TailToHead();
                    SetIndexHeadtoTail(num3);
                    UpdatePosition();
                }
            }
            else
            {
                int num4 = (int)((0f - vector.y + (float)panel.clipRange.w) / Grid.cellHeight);
                num4 = Mathf.Clamp(num4, 0, ItemCount - 1);
                if (Tail != null && Tail.Index != num4 && num4 >= mList.Count)
                {
                    HeadToTail();
                    SetIndexTailtoHead(num4);
                    UpdatePosition();
                }
            }
        }
        mPrevPosition = vector;
    }

    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        UpdateCurrentPosition();
    }

    /// <summary>
    /// Gives the rows consecutive lines from the head; headIndex 3 with a pool of 6 gives 3..8. The
    /// callback runs even when SetIndex skips, so every row is rebound.
    /// </summary>
    public void SetIndexHeadtoTail(int headIndex)
    {
        UIListItem uIListItem = null;
        int num = -1;
        for (int i = 0; i < mList.Count; i++)
        {
            num = i + headIndex;
            uIListItem = mList[i];
            uIListItem.SetIndex(num);
            mCallback(uIListItem, num);
        }
    }

    public void SetIndexTailtoHead(int tailIndex)
    {
        UIListItem uIListItem = null;
        int num = -1;
        int count = mList.Count;
        for (int i = 0; i < count; i++)
        {
            num = tailIndex - i;
            uIListItem = mList[count - 1 - i];
            uIListItem.SetIndex(num);
            mCallback(uIListItem, num);
        }
    }

    /// <summary>
    /// Sets each row's position from its Index along the grid axis and keeps its z, so rotated rows
    /// jump to their new line.
    /// </summary>
    public void UpdatePosition()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            Transform transform = mList[i].Target.transform;
            float z = transform.localPosition.z;
            transform.localPosition = ((Grid.arrangement != UIGrid.Arrangement.Horizontal) ? new Vector3(0f, (0f - Grid.cellHeight) * (float)mList[i].Index, z) : new Vector3(Grid.cellWidth * (float)mList[i].Index, 0f, z));
        }
    }

    /// <summary>
    /// Unlinks the row, and each following row takes its predecessor's index, so indices 2,3,4,5
    /// with 3 removed become 2,3,4. The row is then either destroyed or recycled at one end of the
    /// pool.
    /// </summary>
    public void RemoveItem(UIListItem item)
    {
        if (item.Prev != null)
        {
            item.Prev.Next = item.Next;
        }
        if (item.Next != null)
        {
            item.Next.Prev = item.Prev;
        }
        UIListItem uIListItem = item.Next as UIListItem;
        int num = item.Index;
        while (uIListItem != null)
        {
            int index = uIListItem.Index;
            uIListItem.Index = num;
            mCallback(uIListItem, uIListItem.Index);
            num = index;
            uIListItem = (uIListItem.Next as UIListItem);
        }
        UIListItem tail = Tail;
        mList.Remove(item);
        // When there are fewer lines than the pool size, the row is destroyed instead of reused.
        if (ItemCount < mMinMakeCount)
        {
            UnityEngine.Object.DestroyImmediate(item.Target);
        }
        else if ((object)item == tail || Tail.Index >= ItemCount - 1)
        {
            // The row is reused one line before the head, and the panel springs back inside its
            // bounds.
            Head.Prev = item;
            item.Next = Head;
            item.Prev = null;
            item.Index = Head.Index - 1;
            mList.Insert(0, item);
            mCallback(item, item.Index);
            Vector3 vector = panel.CalculateConstrainOffset(bounds.min, bounds.max);
            SpringPanel.Begin(panel.gameObject, mTrans.localPosition + vector, 13f, UpdateCurrentPosition);
        }
        else
        {
            // Otherwise the row is reused one line after the tail.
            Tail.Next = item;
            item.Prev = Tail;
            item.Next = null;
            item.Index = Tail.Index + 1;
            mList.Add(item);
            mCallback(item, item.Index);
        }
        UpdatePosition();
    }

    /// <summary>
    /// Destroys the pooled rows and resets the panel; the "_first"/"_last" markers are kept.
    /// </summary>
    public void Release()
    {
        RemoveAll();
        ResetPosition();
    }

    /// <summary>
    /// Each row's GameObject is destroyed at once, then the list is emptied, so the next Init2
    /// builds a fresh pool.
    /// </summary>
    private void RemoveAll()
    {
        UIListItem uIListItem = null;
        for (int i = 0; i < mList.Count; i++)
        {
            uIListItem = mList[i];
            if (uIListItem != null)
            {
                UnityEngine.Object.DestroyImmediate(uIListItem.Target);
            }
        }
        mList.Clear();
    }

    public void AddItem(int index)
    {
    }

    /// <summary>
    /// Binds one row to a line index; Init takes a caller's handler, while Init2 sets the internal
    /// SetUIScrollListBaseIndex.
    /// </summary>
    public delegate void ChangeIndexDelegate(UIListItem item, int index);

    /// <summary>
    /// Binds one cell GameObject to its global cell index.
    /// </summary>
    public delegate void ChangeIndexDelegate2(GameObject item, int index);

    public delegate void EndPositionDelegate(UIDraggablePanel2 dragPanel);
}
