/*
 * Drives the FancyScrollView of client rooms. Position updates from the position controller move
 * the cells, and the context carries the cell-press callback to every cell. UpdateData swaps in a
 * new row list and refreshes the cells.
 */
using UnityEngine;
using FancyScrollView;

public class ClientScrollViewContext
{
    public System.Action<ClientScrollViewCell> OnPressedCell;
    public int SelectedIndex;
}

public class ClientScrollViewController : FancyScrollView<ClientRoomDataRow, ClientScrollViewContext>
{
    [SerializeField] ScrollPositionController scrollPositionController;
    public static System.Collections.Generic.HashSet<int> downloadingRoomSet = new System.Collections.Generic.HashSet<int>();

    void Awake()
    {
        scrollPositionController.OnUpdatePosition(p => UpdatePosition(p));
        SetContext(new ClientScrollViewContext
        {
            OnPressedCell = OnPressedCell
        });
    }

    void Start()
    {
        UpdateContents();
    }

    public ClientScrollViewCell GetCellByIndex(int index)
    {
        return GetCell(index) as ClientScrollViewCell;
    }

    public void UpdateData(System.Collections.Generic.List<ClientRoomDataRow> data)
    {
        cellData = data;
        // Gives the position controller the new row count before the cells are redrawn.
        scrollPositionController.SetDataCount(cellData.Count);
        UpdateContents();
    }

    void OnPressedCell(ClientScrollViewCell cell)
    {
        // Pressing a cell scrolls to its index over 0.4 and records that index as selected in the
        // shared context before the redraw.
        scrollPositionController.ScrollTo(cell.DataIndex, 0.4f);
        Context.SelectedIndex = cell.DataIndex;
        UpdateContents();
    }
}
