// Stands in for FancyScrollView's FancyScrollViewCell: one cell of the view, told its data, its index
// and its position in the view.
using UnityEngine;

namespace FancyScrollView
{
    public class FancyScrollViewCell<TData, TContext> : MonoBehaviour
    {
        public int DataIndex { get; set; }
        protected TContext Context { get; private set; }

        public void SetContext(TContext context) => Context = context;
        public virtual void UpdateContent(TData itemData) { }
        public virtual void UpdatePosition(float position) { }
    }
}
