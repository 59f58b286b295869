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
        internal readonly Color reset_labelColor;
        internal readonly string new_text;
        internal readonly string new_toolTip;

        internal ColorSetting(string text, Color color, string toolTip)
        {
            new_text = text;
            Value = reset_labelColor = color;
            new_toolTip = toolTip;
        }
    }
}
