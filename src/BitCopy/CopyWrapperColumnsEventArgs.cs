/*
 * Event data that carries one CopyWrapperColumns value, fixed at construction and read back only
 * through GetColumns.
 */
namespace BitCopy
{
	using System;
	public class CopyWrapperColumnsEventArgs : EventArgs
	{
		private readonly CopyWrapperColumns columns;
		internal CopyWrapperColumnsEventArgs(CopyWrapperColumns columns)
		{
			this.columns = columns;
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal CopyWrapperColumns GetColumns()
		{
			return this.columns;
		}
	}
}
