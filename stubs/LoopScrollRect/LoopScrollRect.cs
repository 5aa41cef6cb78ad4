// Stands in for the LoopScrollRect package's LoopScrollRect: makes a cell under content from the
// prefab named by prefabSource for each of the totalCount rows from the offset on, reusing cells,
// and sends each cell its row index (ScrollCellIndex), as the package's index source does.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public RectTransform content;
        public int totalCount;

        readonly List<GameObject> cells = new List<GameObject>();
        int firstIndex;

        public void RefillCells(int offset = 0)
        {
            firstIndex = offset;
            int count = Mathf.Max(0, totalCount - offset);
            var template = count > cells.Count ? Resources.Load<GameObject>(prefabSource.prefabName) : null;
            while (template != null && cells.Count < count) cells.Add(Instantiate(template, content));
            for (int i = 0; i < cells.Count; i++) cells[i].SetActive(i < count);
            RefreshCells();
        }

        public void RefreshCells()
        {
            for (int i = 0; i < cells.Count; i++)
                if (cells[i].activeSelf) cells[i].SendMessage("ScrollCellIndex", firstIndex + i);
        }
    }
}
