using System.Windows.Forms;

namespace BitCopy
{
    /// <summary>
    /// A CheckedListBox that shows the tool tip of the item under the mouse, for items that are
    /// IToolTipDisplayer.
    /// </summary>
    public class ToolTipCheckedListBox : CheckedListBox
    {
        private readonly ToolTip toolTip = new ToolTip();
        private int toolTipIndex = -1;

        /// <summary>
        /// Turns the item tool tips on or off.
        /// </summary>
        internal void SetActive(bool active)
        {
            toolTip.Active = active;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexFromPoint(e.Location);
            if (index != toolTipIndex)
            {
                toolTipIndex = index;
                IToolTipDisplayer item = index >= 0 ? Items[index] as IToolTipDisplayer : null;
                toolTip.SetToolTip(this, item != null ? item.GetToolTipText() : null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
