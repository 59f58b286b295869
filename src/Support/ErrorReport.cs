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
        /// The default text is replaced by every constructor, since the only constructor sets it.
        /// </summary>
        internal string errorText = StringTable.GetString10();

        internal ValidationException(string s)
        {
            this.errorText = s;
        }
    }

    internal class ErrorReport
    {
        internal CopyColumn Reason;

        internal string Detail;

        internal ErrorReport(CopyColumn e)
        {
            this.Reason = e;
        }

        internal ErrorReport(CopyColumn e, string v)
        {
            this.Reason = e;
            this.Detail = v;
        }

        internal static string DescribeReason(CopyColumn e)
        {
            // A value with no case here keeps the default text.
            string r = StringTable.GetString10();
            switch (e)
            {
                case CopyColumn.Plus:
                    r = StringTable.fte();
                    break;

                case CopyColumn.Minus:
                    r = StringTable.GetString12();
                    break;

                case CopyColumn.Multiply:
                    r = StringTable.ftf();
                    break;

                case CopyColumn.Divide:
                    r = StringTable.ftg();
                    break;

                case CopyColumn.OpenParenthesis:
                    r = StringTable.fth();
                    break;

                case CopyColumn.CloseParenthesis:
                    r = StringTable.fti();
                    break;

                case CopyColumn.Equal:
                    r = StringTable.ftj();
                    break;

                case CopyColumn.NotEqual:
                    r = StringTable.ftk();
                    break;

                case CopyColumn.LessThan:
                    r = StringTable.ftl();
                    break;

                case CopyColumn.GreaterThan:
                    r = StringTable.GetString142();
                    break;

                case CopyColumn.Number:
                    r = StringTable.fpa();
                    break;

                case CopyColumn.Reference:
                    r = StringTable.ftm();
                    break;
            }

            return r;
        }

        public override string ToString()
        {
            // The detail is appended only when it is not empty, after the separator text.
            if (!TextHelper.IsNullOrEmpty(this.Detail))
            {
                return DescribeReason(this.Reason) + StringTable.ftn() + this.Detail;
            }
            else
            {
                return DescribeReason(this.Reason);
            }
        }
    }
}
