/*
 * Names resource kinds as values 0 to 7, then puts token kinds 8 to 15 in the same int-backed
 * enum.
 */
namespace App.Binding
{
	internal enum ResourceKind : int
	{
		Generic = 0,
		Domain = 1,
		Server = 2,
		Share = 3,
		File = 4,
		Group = 5,
		Network = 6,
		Root = 7,
		// The kinds of QueryParser's tokens.
		Equal = 8,
		NotEqual = 9,
		Field = 10,
		Literal = 11,
		Contains = 12,
		StartsWith = 13,
		EndsWith = 14,
		Regex = 15
    }
}
