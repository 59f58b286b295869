using System.ComponentModel;
using System.Windows.Forms;

namespace BitCopy
{
    /// <summary>
    /// The tool tip the dialogs place; switched on and off as a whole through Active.
    /// </summary>
    public class BetterToolTip : ToolTip
    {
        public BetterToolTip(IContainer container)
            : base(container)
        {
        }
    }
}
