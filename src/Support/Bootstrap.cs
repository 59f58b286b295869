namespace Support
{
  /// <summary>
  /// Early process set-up, run first by CopyScheduler.Initialize.
  /// </summary>
  internal static class Bootstrap
  {
    /// <summary>
    /// Turns tracing on in debug builds; EnableTracing is compiled away elsewhere.
    /// </summary>
    internal static void Prepare()
    {
      CopyScheduler.EnableTracing();
    }
  }
}
