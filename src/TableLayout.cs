/*
 * Arranges a transform's direct children, or an explicitly assigned item list, into a grid with
 * fixed horizontal and vertical spacing, in edit mode as well as at runtime. Start, or a Refresh
 * triggered by the doRefreshOnce flag, rebuilds the item list and can sort it by name, then runs
 * the Rearrange coroutine, which computes each cell's position row by row. In Automatic mode items
 * are moved directly; in the other modes each item is sent an "OnPositioningInTable" message with
 * its position, one at a time or a whole row or column at a time, with waits in between.
 * isRefreshing and doInterrupt are shared between Refresh and the coroutine to track overlapping
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class TableLayout : MonoBehaviour
{
    public enum OrderMode
    {
        None,
        Ascending,
        Descending
    }

    public enum PositioningMode
    {
        Automatic,
        Individual,
        Rows,
        Columns
    }

    public int columns;

    [NonSerialized] public bool isRefreshing;

    public float horizontalPadding;

    public float verticalPadding;

    public List<Transform[]> rows = new List<Transform[]>();

    public List<Transform> tableItems = new List<Transform>();

    public bool doRefreshOnce;

    public OrderMode orderMode;

    public bool centerPivot;

    public float waitBetweenPositioning = 0.1f;

    public PositioningMode positioningMode;

    public bool doInterrupt;

    public float waitTimeBeforeSendFinishedPositioning = 1.5f;

    public bool doAutoInit = true;
    private Vector3 initWorldPosition;

    private List<Transform> autoItems = new List<Transform>();

    private Dictionary<Transform, Vector3> childPositions = new Dictionary<Transform, Vector3>();

    /// <summary>
    /// Returns tableItems when it has entries; otherwise returns autoItems, filling it from the
    /// direct children if it is empty. The setter writes to whichever list the getter would use, so
    /// assigning an empty list makes the next read rescan the children.
    /// </summary>
    private List<Transform> Items
    {
        get
        {
            if (tableItems.Count == 0)
            {
                if (autoItems.Count == 0)
                {
                    for (int i = 0; i < transform.GetChildCount(); i++) autoItems.Add(transform.GetChild(i));
                }

                return autoItems;
            }

            return tableItems;
        }
        set
        {
            if (tableItems.Count == 0)
                autoItems = value;
            else
                tableItems = value;
        }
    }

    private void Start()
    {
        initWorldPosition = transform.position;
        if (doAutoInit)
        {
            OrderChildrenIfNeeded();
            StartCoroutine(Rearrange());
        }
    }

    private void Update()
    {
        // The flag is cleared before refreshing, so setting it in the inspector triggers exactly
        // one refresh.
        if (doRefreshOnce)
        {
            doRefreshOnce = false;
            Refresh();
        }
    }

    public void Reset()
    {
        Items = new List<Transform>();
        OrderChildrenIfNeeded();
    }

    //from editor, refresh autoitems list then rearrange children
    public void Refresh()
    {
        // If a Rearrange is still running, whichever coroutine finishes first clears doInterrupt
        // instead of isRefreshing, so isRefreshing stays true until the next one ends.
        if (isRefreshing) doInterrupt = true;

        isRefreshing = true;
        Items = new List<Transform>();
        OrderChildrenIfNeeded();
        StartCoroutine(Rearrange());
    }

    public void Clear()
    {
        for (int i = 0; i < Items.Count; i++)
            DestroyImmediate(Items[i].gameObject);

        Items.Clear();
    }

    private IEnumerator Rearrange()
    {
        var lastPosition = new Vector3(0, 0, 0);

        // Zero or negative column counts are treated as a single column.
        var cols = columns > 0 ? columns : 1;
        // The full rows, and one more for a last row that is only partly filled.
        var rows = (Items.Count + cols - 1) / cols;

        var childIndexer = -1;

        var cellInfos = new List<CellInfo>();

        for (var i = 0; i < rows; i++)
        {
            // Each row restarts at x = 0, one verticalPadding lower than the last, so the first
            // row sits at y = -verticalPadding.
            lastPosition = new Vector3(0, lastPosition.y - verticalPadding, 0);
            for (var j = 0; j < cols; j++)
            {
                // Stops early in a partly filled last row once every item has a cell.
                if (Items.Count <= ++childIndexer)
                    break;

                var t = Items[childIndexer];
                // With horizontalPadding 2, verticalPadding 3 and 3 columns, the fifth item (row
                // 1, column 1) gets (4, -6, 0).
                var newChildPos = new Vector3(lastPosition.x + horizontalPadding, lastPosition.y, 0);
                lastPosition = newChildPos;

                cellInfos.Add(new CellInfo(i, j, t, newChildPos));

                if (positioningMode == PositioningMode.Individual)
                {
                    if (t != null) t.gameObject.SendMessage("OnPositioningInTable", newChildPos, SendMessageOptions.DontRequireReceiver);
                    yield return new WaitForSeconds(waitBetweenPositioning);
                }
                else if (positioningMode == PositioningMode.Automatic)
                {
                    t.localPosition = newChildPos;
                }

                // Records the world position each item has at this point, so CenterParentPivot can
                // put it back after the parent moves.
                if (centerPivot)
                    childPositions[Items[childIndexer]] = Items[childIndexer].position;
            }
        }

        if (positioningMode == PositioningMode.Columns)
        {
            for (int j = 0; j < cols; j++)
            {
                // Sends to every item of the column at once, skipping null items, then waits once
                // per column.
                var cellsOfCol = cellInfos.Cast<CellInfo>().Where(c => c.column == j && c.content != null);
                if (cellsOfCol != null)
                    foreach (var cell in cellsOfCol)
                    {
                        cell.content.gameObject.SendMessage("OnPositioningInTable", cell.newPosition, SendMessageOptions.DontRequireReceiver);
                    }

                yield return new WaitForSeconds(waitBetweenPositioning);
            }
        }
        else if (positioningMode == PositioningMode.Rows)
        {
            for (int i = 0; i < rows; i++)
            {
                var cellsOfRow = cellInfos.Cast<CellInfo>().Where(c => c.row == i && c.content != null);
                if (cellsOfRow != null)
                    foreach (var cell in cellsOfRow)
                    {
                        cell.content.gameObject.SendMessage("OnPositioningInTable", cell.newPosition, SendMessageOptions.DontRequireReceiver);
                    }

                yield return new WaitForSeconds(waitBetweenPositioning);
            }
        }

        if (centerPivot) CenterParentPivot(cols, rows);

        // The finished state is only updated after this extra delay.
        yield return new WaitForSeconds(waitTimeBeforeSendFinishedPositioning);

        if (!doInterrupt)
            isRefreshing = false;
        else
            doInterrupt = false;
    }

    private void CenterParentPivot(int cols, int rows)
    {
        var movedChildren = new List<Transform>();
        for (var i = 0; i < Items.Count; i++)
        {
            movedChildren.Add(Items[i]);
            // Unparents first so moving the parent does not drag the items along.
            Items[i].parent = null;
        }

        // For horizontalPadding 2 and 3 columns, x = 2 * 3 * 0.5 + 1 = 4, half the grid width plus
        // half a cell.
        var halfsize = new Vector3(horizontalPadding * cols * 0.5f + horizontalPadding * 0.5f, verticalPadding * rows * 0.5f + verticalPadding * 0.5f,
                                   0);
        transform.localPosition = new Vector3(transform.localPosition.x + halfsize.x, transform.localPosition.y + halfsize.y * -1, transform.localPosition.z);

        foreach (var tr in movedChildren)
        {
            // Items return to their recorded world positions before reparenting, so their local
            // positions now hold the offset from the shifted parent.
            tr.position = childPositions[tr];
            tr.parent = transform;
        }

        // Moving the parent back to the position saved in Start carries the reparented items with
        // it, centring the grid on that point.
        transform.position = initWorldPosition;
    }

    private void OrderChildrenIfNeeded()
    {
        switch (orderMode)
        {
            // Sorts by GameObject name; None keeps the existing order.
            case OrderMode.Ascending:
                {
                    Items = Items.OrderBy(child => child.name).ToList();
                    break;
                }
            case OrderMode.Descending:
                {
                    Items = Items.OrderByDescending(child => child.name).ToList();
                    break;
                }
        }
    }

    /// <summary>
    /// Holds one item's row, column and computed position, so the Rows and Columns modes can send
    /// them in groups after the grid is computed.
    /// </summary>
    public class CellInfo
    {
        public int row;
        public int column;
        public Transform content;
        public Vector3 newPosition;

        public CellInfo(int row, int column, Transform content, Vector3 newPosition)
        {
            this.row = row;
            this.column = column;
            this.content = content;
            this.newPosition = newPosition;
        }
    }
}
