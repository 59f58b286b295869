namespace Support
{
  /// <summary>
  /// The scheduler's resource tracker; nothing reads it yet.
  /// </summary>
  internal class Bench
  {
  }
}
