/*
 * Declares shared value types for the copy tool. These are a flag set of optional copy-set
 * columns, numeric codes for resource scope, type, display type and error results, actions on a
 * copied file, choices for import conflicts, and a tooltip interface. A second namespace holds a
 * plain struct of RSA key parts.
 */
namespace BitCopy
{
	using System;

	[Flags]
	public enum CopyWrapperColumns
	{
		None = 0,
		NextCopyTime = (1 << 0),
		/// <summary>
		/// Leading zeros are plain decimal in C#, so 1 &lt;&lt; 01 is 2 and 1 &lt;&lt; 06 is 64.
		/// </summary>
		Progress = (1 << 01),
		FileCount = (1 << 02),
		FileSize = (1 << 03),
		FilterUsage = (1 << 04),
		Filter = (1 << 05),
		ManualCopyMode = (1 << 06),
		/// <summary>
		/// One less than the next power of two sets every lower bit: 128 - 1 = 127, which is all
		/// seven flags from 1 to 64 combined.
		/// </summary>
		All = (1 << 07) - 1
    }
	
	public enum ResourceScope
	{
		/// <summary>
		/// Later members count on from 1, so GlobalNetwork is 2 and Context is 5.
		/// </summary>
		Connected = 1,
		GlobalNetwork,
		Remembered,
		Recent,
		Context
	}

	public enum ResourceType
	{
		Any = 0,
		Disk = 0x00000001,
		Print = 0x00000002,
		Reserved = 0x00000008
	}

	public enum ResourceDisplayType
	{
		Generic = 0x00000000,
		Domain = 0x00000001,
		Server = 0x00000002,
		Share = 0x00000003,
		File = 0x00000004,
		Group = 0x00000005,
		Network = 0x00000006,
		Root = 0x00000007,
		Shareadmin = 0x00000008,
		Directory = 0x00000009,
		Tree = 0x0000000a,
		Ndscontainer = 0x0000000b
	}

	/// <summary>
	/// Members are not in numeric order (ERROR_BAD_NET_NAME, 67, follows ERROR_BAD_DEVICE, 1200),
	/// so match them by value, not by position.
	/// </summary>
	public enum ResourceError
	{
		NO_ERROR = 0,
		ERROR_ACCESS_DENIED = 5,
		ERROR_ALREADY_ASSIGNED = 85,
		ERROR_BAD_DEVICE = 1200,
		ERROR_BAD_NET_NAME = 67,
		ERROR_BAD_PROVIDER = 1204,
		ERROR_CANCELLED = 1223,
		ERROR_EXTENDED_ERROR = 1208,
		ERROR_INVALID_ADDRESS = 487,
		ERROR_INVALID_PARAMETER = 87,
		ERROR_MULTIPLE_CONNECTIONS_SAME_USER = 1219,
		ERROR_INVALID_PASSWORD = 1216,
		ERROR_MORE_DATA = 234,
		ERROR_NO_MORE_ITEMS = 259,
		ERROR_NO_NET_OR_BAD_PATH = 1203,
		ERROR_NO_NETWORK = 1222,
		ERROR_BAD_PROFILE = 1206,
		ERROR_CANNOT_OPEN_PROFILE = 1205,
		ERROR_DEVICE_IN_USE = 2404,
		ERROR_NOT_CONNECTED = 2250,
		ERROR_OPEN_FILES = 2401
	}

	public enum CopiedFileAction
	{
		/// <summary>
		/// None is -1, so a default-initialized CopiedFileAction is 0, which is CopyToTarget, not
		/// None.
		/// </summary>
		None = -1,
		CopyToTarget = 0,
		DeleteFromTarget = 1,
		CopyToSource = 2
	}

	public enum ImportConflictOption
	{
		/// <summary>
		/// Here None is 0, so a default ImportConflictOption is None.
		/// </summary>
		None = 0,
		UseImported = 1,
		UseExisting = 2,
		KeepBoth = 3,
		MergeLinks = 4
    }
	
	public interface IToolTipDisplayer
	{
		string GetToolTipText();
	}
}

namespace Licensing
{
	/// <summary>
	/// Holds eight byte-array fields and has no behavior; each field stays null until it is
	/// assigned.
	/// </summary>
	public struct RSAParameters
	{
		public byte[] D;
		public byte[] DP;
		public byte[] DQ;
		public byte[] Exponent;
		public byte[] InverseQ;
		public byte[] Modulus;
		public byte[] P;
		public byte[] Q;
	}
}
