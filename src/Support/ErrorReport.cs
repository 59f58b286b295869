/*
 * Small support types. PathEventArgs carries the path sent with path-changed notifications, which
 * for the folder tree is relative to its root. ValidationException holds an error text.
 * ErrorReport pairs a CopyColumn kind with optional text: DescribeKind maps each listed kind to a
 * display string, and ToString adds the text when there is any.
 */
using System;
using App.Binding;
using Localization;
namespace Support
{
    /// <summary>
    /// Carries the path reported by a path-changed notification.
    /// </summary>
    internal class PathEventArgs
    {
        private string path;

        internal PathEventArgs(string s)
        {
            this.SetPath(s);
        }

        internal string Path()
        {
            return this.path;
        }

        private void SetPath(string v)
        {
            this.path = v;
        }
    }

    internal class ValidationException : System.ApplicationException
    {
        /// <summary>
        /// Starts as the StringTable.GetString10() value and is replaced by the constructor
        /// argument. It is not passed on as the base exception's message.
        /// </summary>
        internal string errorText = StringTable.GetString10();

        internal ValidationException(string s)
        {
            this.errorText = s;
        }
    }

    internal class ErrorReport
    {
        internal CopyColumn Kind;

        internal string Text;

        internal ErrorReport(CopyColumn kind)
        {
            this.Kind = kind;
        }

        internal ErrorReport(CopyColumn kind, string text)
        {
            this.Kind = kind;
            this.Text = text;
        }

        internal static string DescribeKind(CopyColumn kind)
        {
            // Kinds not listed below keep this default string.
            string symbol = StringTable.GetString10();
            switch (kind)
            {
                case CopyColumn.Plus:
                    symbol = StringTable.fte();
                    break;

                case CopyColumn.Minus:
                    symbol = StringTable.GetString12();
                    break;

                case CopyColumn.Multiply:
                    symbol = StringTable.ftf();
                    break;

                case CopyColumn.Divide:
                    symbol = StringTable.ftg();
                    break;

                case CopyColumn.OpenParenthesis:
                    symbol = StringTable.fth();
                    break;

                case CopyColumn.CloseParenthesis:
                    symbol = StringTable.fti();
                    break;

                case CopyColumn.Equal:
                    symbol = StringTable.ftj();
                    break;

                case CopyColumn.NotEqual:
                    symbol = StringTable.ftk();
                    break;

                case CopyColumn.LessThan:
                    symbol = StringTable.ftl();
                    break;

                case CopyColumn.GreaterThan:
                    symbol = StringTable.GetString142();
                    break;

                case CopyColumn.Number:
                    symbol = StringTable.fpa();
                    break;

                case CopyColumn.Reference:
                    symbol = StringTable.ftm();
                    break;
            }

            return symbol;
        }

        public override string ToString()
        {
            // With null or empty text only the kind is shown. Otherwise the kind, the
            // StringTable.ftn() string and the text are joined.
            if (!TextHelper.IsNullOrEmpty(this.Text))
            {
                return DescribeKind(this.Kind) + StringTable.ftn() + this.Text;
            }
            else
            {
                return DescribeKind(this.Kind);
            }
        }
    }
}
