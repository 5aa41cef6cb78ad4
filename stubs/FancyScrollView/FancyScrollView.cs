// Stands in for FancyScrollView's FancyScrollView: creates cells from the cell template for the data
// on show (cellInterval apart, cellOffset at the scroll position) and hands each its data and position.
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public class FancyScrollView<TData, TContext> : MonoBehaviour
    {
        [SerializeField] protected float cellInterval = 0.2f;
        [SerializeField] protected float cellOffset = 0.5f;
        [SerializeField] protected GameObject cellBase;
        [SerializeField] protected Transform cellContainer;

        protected List<TData> cellData = new List<TData>();
        protected TContext Context { get; private set; }

        readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        float currentPosition;

        protected void SetContext(TContext context)
        {
            Context = context;
            foreach (var cell in cells) cell.SetContext(context);
        }

        protected void UpdateContents() => Refresh(currentPosition, true);

        protected void UpdatePosition(float position) => Refresh(position, false);

        protected FancyScrollViewCell<TData, TContext> GetCell(int index) =>
            cells.Find(cell => cell.gameObject.activeSelf && cell.DataIndex == index);

        void Refresh(float position, bool updateContents)
        {
            currentPosition = position;
            int first = Mathf.Max(0, Mathf.CeilToInt(position - cellOffset / cellInterval));
            int last = Mathf.Min(cellData.Count - 1, Mathf.FloorToInt(position + (1f - cellOffset) / cellInterval));
            int slots = Mathf.FloorToInt(1f / cellInterval) + 1;
            for (int slot = 0; slot < slots; slot++)
            {
                int index = first + (slot - first % slots + slots) % slots;
                if (index > last)
                {
                    if (slot < cells.Count) cells[slot].gameObject.SetActive(false);
                    continue;
                }
                while (cells.Count <= slot) cells.Add(CreateCell());
                var cell = cells[slot];
                bool shown = cell.gameObject.activeSelf && cell.DataIndex == index;
                cell.DataIndex = index;
                cell.gameObject.SetActive(true);
                if (!shown || updateContents) cell.UpdateContent(cellData[index]);
                cell.UpdatePosition((index - position) * cellInterval + cellOffset);
            }
        }

        FancyScrollViewCell<TData, TContext> CreateCell()
        {
            var cell = Instantiate(cellBase, cellContainer).GetComponent<FancyScrollViewCell<TData, TContext>>();
            cell.SetContext(Context);
            cell.gameObject.SetActive(false);
            return cell;
        }
    }
}
