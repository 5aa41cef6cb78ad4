/*
 * Base cell whose overridable hooks receive either a row index or a data object.
 */
using UnityEngine;

public class LoopScrollItem : MonoBehaviour
{
    public virtual void ScrollCellIndex(int idx) { }
    public virtual void ScrollCellContent(object obj) { }
}
