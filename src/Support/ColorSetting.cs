using System.Drawing;

namespace Support
{
    /// <summary>
    /// One colour option: its current value, the value a reset goes back to, and the label and
    /// tooltip that ColorLegendControl shows for it.
    /// </summary>
    internal class ColorSetting
    {
        internal Color Value;
        internal readonly Color ResetValue;
        internal readonly string Label;
        internal readonly string ToolTip;

        internal ColorSetting(string text, Color color, string toolTip)
        {
            Label = text;
            Value = ResetValue = color;
            ToolTip = toolTip;
        }
    }
}
