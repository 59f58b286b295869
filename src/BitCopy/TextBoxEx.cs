using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A multi-line text box that lines are appended to. Between BeginBulkAppend and EndBulkAppend the lines
	/// are only collected and then shown at once, which is much faster for a long history.
	/// </summary>
	public class TextBoxEx: TextBox {

		/// <summary>The lines collected since BeginBulkAppend; null when lines go straight to the box.</summary>
		private StringBuilder pendingText;

		/// <summary>
		/// Turns word wrap on or off; the horizontal scroll bar is shown only while lines are not
		/// wrapped.
		/// </summary>
		internal void SetWordWrap(bool wrap) {
			WordWrap=wrap;
			ScrollBars=wrap ? ScrollBars.Vertical : ScrollBars.Both;
		}

		/// <summary>Starts collecting appended lines after the current text.</summary>
		internal void BeginBulkAppend() {
			pendingText=new StringBuilder(Text);
		}

		/// <summary>Shows the text with the lines collected since BeginBulkAppend.</summary>
		internal void EndBulkAppend() {
			Text=pendingText.ToString();
			pendingText=null;
		}

		/// <summary>
		/// Adds the line and a line break: to the collected text between BeginBulkAppend and EndBulkAppend,
		/// otherwise to the end of the box.
		/// </summary>
		internal void AppendOrConcatenateText(string line) {
			if(pendingText!=null)
				pendingText.Append(line).Append(Environment.NewLine);
			else
				AppendText(line+Environment.NewLine);
		}

		/// <summary>Adds each of the lines as AppendOrConcatenateText(string) does.</summary>
		internal void AppendOrConcatenateText(IEnumerable<string> lines) {
			foreach(string line in lines)
				AppendOrConcatenateText(line);
		}
	}
}
