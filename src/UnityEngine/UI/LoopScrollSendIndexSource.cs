/*
 * Data sources hand each scroll cell its content: the singleton index source passes the row index
 * to active cells, while the array source passes the array element at that index. Both look up the
 * cell's LoopScrollItem component from its Transform and do nothing for cells that lack one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class LoopScrollSendIndexSource : LoopScrollDataSource
    {
        public static readonly LoopScrollSendIndexSource Instance = new LoopScrollSendIndexSource();

        private LoopScrollItem item;
        private LoopScrollSendIndexSource()
        {
        }
        public override void ProvideData(Transform transform, int idx)
        {
            item = transform.GetComponent(typeof(LoopScrollItem)) as LoopScrollItem;
            if (item != null)
            {
                this.ProvideData(item, idx);
            }
        }
        public override void ProvideData(LoopScrollItem item, int idx)
        {
            // Inactive cells are skipped, so their index hook is not called.
            if (item.gameObject.activeInHierarchy)
            {
                item.ScrollCellIndex(idx);
            }
        }
    }

    public class LoopScrollArraySource<T> : LoopScrollDataSource
    {
        T[] objectsToFill;

        private LoopScrollItem item;
        public LoopScrollArraySource(T[] objectsToFill)
        {
            this.objectsToFill = objectsToFill;
        }
        public override void ProvideData(Transform transform, int idx)
        {
            item = transform.GetComponent(typeof(LoopScrollItem)) as LoopScrollItem;
            if (item != null)
            {
                this.ProvideData(item, idx);
            }
        }
        public override void ProvideData(LoopScrollItem item, int idx)
        {
            // idx must lie from 0 to Length minus 1 of the array; an array of five takes 0 through
            // 4.
            item.ScrollCellContent(objectsToFill[idx]);
        }
    }





    /// <summary>
    /// Each overload fills one cell, either by its Transform or directly by its item.
    /// </summary>
    public abstract class LoopScrollDataSource
    {
        public abstract void ProvideData(Transform transform, int idx);
        public abstract void ProvideData(LoopScrollItem item, int idx);
    }
}
