/*
 * Resolves a text expression to one directory element of sourcePath, counted from 1 below
 * rootPath. ResolveNumber rejects every expression. ResolveText accepts only expressions that
 * start with the StringTable.imd() prefix, and ColumnFilters.TryGetSegmentNumber reads the element
 * number from them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Management;

using BitCopy;
using Support;
using Localization;
using App.Binding;

namespace App.Tree {
    /// <summary>
    /// Resolves a numbered element of the source path below the root path.
    /// </summary>
    internal class PathSegmentResolver : EvalContext {

        private readonly string sourcePath;
        private readonly string rootPath;

        internal PathSegmentResolver(string p, string d) {
            sourcePath = p;
            rootPath = d;
        }

        internal override double ResolveNumber(string expr) {
            throw new ValidationException(expr);
        }

        /// <summary>
        /// Returns the requested element of the source path, counted from the root path.
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        internal override string ResolveText(string expr) {
            // Stays empty when the prefix matches but TryGetSegmentNumber finds no number.
            string turn = string.Empty;

            if (TextHelper.StartsWith(expr, true, StringTable.imd())) {
                if (!Utilities.IsSameOrInside(sourcePath, rootPath))
                    throw new GridException(StringTable.iot() + sourcePath + StringTable.ioa() + rootPath + StringTable.GetString158());
                int segmentNumber;
                if (ColumnFilters.TryGetSegmentNumber(expr, out segmentNumber, true)) {
                    // With rootPath C:\Data and sourcePath C:\Data\A\B\c.txt, the remainder
                    // \A\B\c.txt is trimmed and split into A, B and c.txt, so number 2 gives B and
                    // number 4 throws; when both paths are equal, the split yields a single empty
                    // element.
                    string[] items = sourcePath.Substring(rootPath.Length).Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
                    if (segmentNumber <= items.Length)
                        turn = items[segmentNumber - 1];
                    else
                        throw new ValidationException(expr);
                }
            } else
                throw new ValidationException(expr);
            
            return turn;
        }
    }
}
