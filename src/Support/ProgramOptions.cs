/*
 * Holds the user's preferences with their defaults, and turns them into one text string and back.
 * The string constructor splits the text on ';', reads each piece with
 * ConfigSerializer.GetKeyValue and compares the key with ids from StringTable, assigning the
 * matching field. Ids it does not know leave their fields at the defaults. Serialize writes the
 * fields back under the same ids, so its output can be passed to the string constructor again. The
 * two events are static and shared by every instance; WindowGeometries supplies the default window
 * geometries used by the field initializers.
 */
namespace Support
{
  using System;
  using System.Drawing;
  using System.Globalization;
  using System.Text;
  using System.Windows.Forms;
  using App.Binding;
  using BitCopy;
  using Localization;

  /// <summary>
  /// A settings object whose public fields are read and written directly; only IsModified2 and
  /// RaiseStateChanged raise events.
  /// </summary>
  class UserSettings
  {
    #region Constructors

    /// <summary>
    /// Every field keeps the default given by its initializer.
    /// </summary>
    public UserSettings()
    {
    }

    /// <summary>
    /// Keys are matched by id and not by position, so entries may come in any order. If an id
    /// appears twice, the later value overwrites the earlier one. A malformed number or boolean
    /// makes Int32.Parse or Boolean.Parse throw, and the exception leaves the constructor.
    /// </summary>
    public UserSettings(string optionString)
    {
      foreach (string genericLine in optionString.Split(configLineSep))
      {
        // Lines that GetKeyValue cannot read are skipped, which also covers empty pieces such as a
        // trailing separator.
        if (!ConfigSerializer.GetKeyValue(genericLine, out string id, out string value))
          continue;

        else if (id == StringTable.hcd())
          WindowState = ConfigSerializer.ToEnum<FormWindowState>(value);
        else if (id == StringTable.hce())
          MainWindowGeometry = new WindowGeometry(value);
        else if (id == StringTable.hcf())
          HistoryLogGeometry = new WindowGeometry(value);
        else if (id == StringTable.hcg())
          CopyJournalGeometry = new WindowGeometry(value);
        else if (id == StringTable.hch())
          MainSplitterPosition = Int32.Parse(value);
        else if (id == StringTable.hci())
          ExtraFilterDialogSize = ConfigSerializer.ToSize(id, value);
        else if (id == StringTable.hcj())
          EnableSounds = Boolean.Parse(value);
        else if (id == StringTable.hck())
          ShowTrayNotifications = Boolean.Parse(value);
        else if (id == StringTable.hcl())
          CopyJournalShowFutureRuns = Boolean.Parse(value);
        else if (id == StringTable.hcm())
          ShowTryItRuns = Boolean.Parse(value);
        else if (id == StringTable.hcn())
          KeepFailedRuns = Boolean.Parse(value);
        else if (id == StringTable.hco())
          AskToClose = Boolean.Parse(value);
        else if (id == StringTable.hcp())
          isModified = Boolean.Parse(value);
        else if (id == StringTable.hcq())
          AskToRemove = Boolean.Parse(value);
        else if (id == StringTable.hcr())
          AskToStop = Boolean.Parse(value);
        else if (id == StringTable.hcs())
          AskToSyncMerge = Boolean.Parse(value);
        else if (id == StringTable.hct())
          ShowSampleFilters = Boolean.Parse(value);
        else if (id == StringTable.hcu())
          FileSystemTimeout = ConfigSerializer.ToTimeout(value);
        else if (id == StringTable.hcv())
          StartMinimized = Boolean.Parse(value);
        else if (id == StringTable.hcw())
          ShowMainSchedules = Boolean.Parse(value);
        else if (id == StringTable.hcx())
          LogSuccessfulRuns = Boolean.Parse(value);
        else if (id == StringTable.hcy())
          LogNextScheduledRunTime = Boolean.Parse(value);
        else if (id == StringTable.hcz())
          EnableDataCache = Boolean.Parse(value);
        else if (id == StringTable.hda())
          HistoryLogWrapLines = Boolean.Parse(value);
        else if (id == StringTable.hdb())
          ShowTrayIcon = Boolean.Parse(value);
        else if (id == StringTable.hdc())
          RunHistorySpaceLimit = new SpaceLimit(value);
        else if (id == StringTable.hdd())
          RunHistorySpaceLimitEnabled = Boolean.Parse(value);
        else if (id == StringTable.hde())
          RunHistoryRetentionCount = Int32.Parse(value);
        else if (id == StringTable.hdf())
          FileSystemTimeoutEnabled = Boolean.Parse(value);
        else if (id == StringTable.hdg())
          FontSize = ConfigSerializer.ToFloat(value);
        else if (id == StringTable.hdh())
          DataCacheLimitMb = Int64.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
        else if (id == StringTable.hdi())
          CopyThreadCount = Int32.Parse(value);
        else if (id == StringTable.hdj())
          WrapperColumns = ConfigSerializer.ToEnum<CopyWrapperColumns>(value);
        else if (id == StringTable.hdk())
          ProgressBarColor.Value = ConfigSerializer.ToColor(value);
        else if (id == StringTable.hdl())
          RunningColor.Value = ConfigSerializer.ToColor(value);
        else if (id == StringTable.hdm())
          QueuedColor.Value = ConfigSerializer.ToColor(value);
        else if (id == StringTable.hdn())
          DriveUnavailableColor.Value = ConfigSerializer.ToColor(value);
        else if (id == StringTable.hdo())
          ErrorColor.Value = ConfigSerializer.ToColor(value);
        else if (id == StringTable.hdp())
          LastImportExportPath = ConfigSerializer.UnSerializeField(value);
        else if (id == StringTable.hdq())
          LastBackupRestorePath = ConfigSerializer.UnSerializeField(value);
        else if (id == StringTable.hdr())
          ScheduleAskToRunDelay = Int32.Parse(value);
      }
    }

    #endregion


    #region Events

    /// <summary>
    /// Static, so a handler hears changes from any UserSettings instance; the sender argument is
    /// the instance that raised the event.
    /// </summary>
    internal static event EventHandler<EventArgs> StateChanged;
    internal static event EventHandler<EventArgs> SettingsChanged;

    #endregion


    #region Properties

    /// <summary>
    /// Raises SettingsChanged only when the value really changes: going from false to true fires
    /// once, and setting true again fires nothing.
    /// </summary>
    internal bool IsModified2
    {
      get { return isModified; }
      set
      {
        if (isModified != value)
        {
          isModified = value;
          OnSettingsChanged(new EventArgs());
        }
      }
    }

    #endregion


    #region Methods

    /// <summary>
    /// The null-conditional call means raising the event with no subscribers does nothing.
    /// </summary>
    void OnStateChanged(EventArgs e)
    {
      StateChanged?.Invoke(this, e);
    }

    /// <summary>
    /// OnStateChanged is private, so this is how code outside the class raises StateChanged.
    /// </summary>
    internal void RaiseStateChanged()
    {
      OnStateChanged(new EventArgs());
    }

    /// <summary>
    /// Internal, so other code can raise SettingsChanged with its own EventArgs without going
    /// through IsModified2.
    /// </summary>
    internal void OnSettingsChanged(EventArgs e)
    {
      SettingsChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Puts ';' before each entry. After the WindowState entry "a", appending entry "b" gives
    /// "a;b", which the string constructor splits back into "a" and "b".
    /// </summary>
    static void _Append<T>(StringBuilder identValues, string optionName, T value)
    {
      identValues.Append(configLineSep + ConfigSerializer.Serialize<T>(optionName, value));
    }

    /// <summary>
    /// Separate overload so colours go through the Color form of Serialize and not the generic one.
    /// </summary>
    static void _Append(StringBuilder identValues, string optionName, Color value)
    {
      identValues.Append(configLineSep + ConfigSerializer.Serialize(optionName, value));
    }

    /// <summary>
    /// The write order differs from the parser's order (ShowMainSchedules comes right after
    /// ShowTryItRuns here), which is harmless because the parser matches by id. isModified is saved
    /// too, so the modified flag survives a reload.
    /// </summary>
    public string Serialize()
    {
      StringBuilder identValues = new StringBuilder();

      // Written first and without a leading separator. Its cast to Enum picks the enum overload of
      // Serialize (SerializeEnum).
      identValues.Append(ConfigSerializer.SerializeEnum(StringTable.hcd(), (Enum)WindowState));

      // Each geometry is written with ToConfigString and read back by the WindowGeometry string
      // constructor.
      _Append(identValues, StringTable.hce(), MainWindowGeometry.ToConfigString());
      _Append(identValues, StringTable.hcf(), HistoryLogGeometry.ToConfigString());
      _Append(identValues, StringTable.hcg(), CopyJournalGeometry.ToConfigString());

      _Append(identValues, StringTable.hch(), MainSplitterPosition);
      // Serialized to text first; the parser reads it back with ConfigSerializer.ToSize(id,
      // value).
      _Append(identValues, StringTable.hci(), ConfigSerializer.Serialize(ExtraFilterDialogSize));

      _Append(identValues, StringTable.hcj(), EnableSounds);
      _Append(identValues, StringTable.hck(), ShowTrayNotifications);
      _Append(identValues, StringTable.hcl(), CopyJournalShowFutureRuns);
      _Append(identValues, StringTable.hcm(), ShowTryItRuns);
      _Append(identValues, StringTable.hcw(), ShowMainSchedules);
      _Append(identValues, StringTable.hcn(), KeepFailedRuns);
      _Append(identValues, StringTable.hcp(), isModified);
      _Append(identValues, StringTable.hco(), AskToClose);
      _Append(identValues, StringTable.hcq(), AskToRemove);
      _Append(identValues, StringTable.hcr(), AskToStop);
      _Append(identValues, StringTable.hcs(), AskToSyncMerge);
      _Append(identValues, StringTable.hct(), ShowSampleFilters);
      // Written with SerializeTimeout and read back with ConfigSerializer.ToTimeout.
      _Append(identValues, StringTable.hcu(), ConfigSerializer.SerializeTimeout(FileSystemTimeout));
      _Append(identValues, StringTable.hcv(), StartMinimized);
      _Append(identValues, StringTable.hcx(), LogSuccessfulRuns);
      _Append(identValues, StringTable.hcy(), LogNextScheduledRunTime);
      _Append(identValues, StringTable.hcz(), EnableDataCache);
      _Append(identValues, StringTable.hda(), HistoryLogWrapLines);
      _Append(identValues, StringTable.hdb(), ShowTrayIcon);
      // Written with ToConfigString and read back by the SpaceLimit string constructor.
      _Append(identValues, StringTable.hdc(), RunHistorySpaceLimit.ToConfigString());
      _Append(identValues, StringTable.hdd(), RunHistorySpaceLimitEnabled);
      _Append(identValues, StringTable.hde(), RunHistoryRetentionCount);
      _Append(identValues, StringTable.hdf(), FileSystemTimeoutEnabled);
      // Written with the float form of Serialize and read back with ConfigSerializer.ToFloat.
      _Append(identValues, StringTable.hdg(), ConfigSerializer.Serialize(FontSize));
      // Invariant culture keeps the digits free of group separators, which the parser's
      // NumberStyles.None would refuse.
      _Append(identValues, StringTable.hdh(), DataCacheLimitMb.ToString(CultureInfo.InvariantCulture));
      _Append(identValues, StringTable.hdi(), CopyThreadCount);

      // Written by hand and not through _Append, so SerializeEnum is used, as for
      // WindowState.
      identValues.Append(configLineSep + ConfigSerializer.SerializeEnum(StringTable.hdj(), (Enum)WrapperColumns));

      // Only the Value of each ColorSetting is stored; the other constructor arguments come from
      // the field initializers on every load.
      _Append(identValues, StringTable.hdk(), ProgressBarColor.Value);
      _Append(identValues, StringTable.hdl(), RunningColor.Value);
      _Append(identValues, StringTable.hdm(), QueuedColor.Value);
      _Append(identValues, StringTable.hdn(), DriveUnavailableColor.Value);
      _Append(identValues, StringTable.hdo(), ErrorColor.Value);

      // An empty path gets no entry, so on reload the field keeps its String.Empty default.
      if (!TextHelper.IsNullOrEmpty(LastImportExportPath))
        _Append(identValues, StringTable.hdp(), ConfigSerializer.SerializeField(LastImportExportPath));

      if (!TextHelper.IsNullOrEmpty(LastBackupRestorePath))
        _Append(identValues, StringTable.hdq(), ConfigSerializer.SerializeField(LastBackupRestorePath));

      // Written last, with no special handling.
      _Append(identValues, StringTable.hdr(), ScheduleAskToRunDelay);

      // The first entry has no leading ';', so the result neither starts nor ends with the
      // separator.
      return identValues.ToString();
    }

    #endregion


    #region Fields

    #region Constants

    /// <summary>
    /// Font size choices; FontSize starts at SmallFontSize, and the stored value is read back with
    /// ToFloat.
    /// </summary>
    internal const float                    SmallFontSize = 8.25f;
    internal const float                    MediumFontSize = 9f;
    internal const float                    LargeFontSize = 9.75f;
    internal const float                    ExtraLargeFontSize = 10.25f;

    /// <summary>
    /// Used both to join entries in Serialize and to split them in the string constructor.
    /// </summary>
    const char                              configLineSep = ';';

    #endregion


    #region Main Window Options

    /// <summary>
    /// Public fields: assigning them directly raises neither StateChanged nor SettingsChanged.
    /// </summary>
    public FormWindowState                  WindowState = FormWindowState.Normal;
    public WindowGeometry                   MainWindowGeometry = new WindowGeometry(WindowGeometries.DefaultMainGeometry);
    public WindowGeometry                   HistoryLogGeometry = new WindowGeometry(WindowGeometries.DefaultHistoryGeometry);
    public WindowGeometry                   CopyJournalGeometry = new WindowGeometry(WindowGeometries.DefaultCopyJournalGeometry);
    public Int32                            MainSplitterPosition = 265;
    public Size                             ExtraFilterDialogSize = new Size(317, 263);

    #endregion


    #region Behavior Options

    public Boolean                          EnableSounds = true;
    public Boolean                          ShowTrayNotifications = true;
    public Boolean                          CopyJournalShowFutureRuns = true;
    public Boolean                          ShowTryItRuns = true;
    public Boolean                          KeepFailedRuns = false;
    public Boolean                          AskToClose = true;
    public Boolean                          AskToRemove = true;
    public Boolean                          AskToStop = true;
    public Boolean                          AskToSyncMerge = true;
    public Boolean                          ShowSampleFilters = true;
    /// <summary>
    /// TimeSpan(0, 10, 0) is zero hours, ten minutes and zero seconds.
    /// </summary>
    public TimeSpan                         FileSystemTimeout = new TimeSpan(0, 10, 0);
    public Boolean                          StartMinimized = true;
    public Boolean                          ShowMainSchedules = false;
    public Boolean                          LogSuccessfulRuns = true;
    public Boolean                          LogNextScheduledRunTime = true;
    public Boolean                          EnableDataCache = true;
    public Boolean                          HistoryLogWrapLines = true;
    public Boolean                          ShowTrayIcon = false;
    /// <summary>
    /// The default limit is 100 in SpaceLimit.SpaceUnit.MB; it is stored with ToConfigString
    /// alongside the separate RunHistorySpaceLimitEnabled flag.
    /// </summary>
    public SpaceLimit                       RunHistorySpaceLimit = new SpaceLimit(100, SpaceLimit.SpaceUnit.MB);
    public Boolean                          RunHistorySpaceLimitEnabled = false;
    public Int32                            RunHistoryRetentionCount = 1000;
    public Boolean                          FileSystemTimeoutEnabled = false;
    public Single                           FontSize = SmallFontSize;
    /// <summary>
    /// These two have no id in the settings string, so they keep their defaults on every start.
    /// </summary>
    public Boolean                          ShowHiddenRuns = false;
    public Boolean                          ShowAdBar = true;

    #endregion


    #region Copy Options

    /// <summary>
    /// Parsed with NumberStyles.None, so the stored text must be plain digits; a sign, spaces or
    /// separators make Int64.Parse throw.
    /// </summary>
    public Int64                            DataCacheLimitMb = 100;
    public Int32                            CopyThreadCount = 5;
    /// <summary>
    /// Like WindowState, this enum is written through SerializeEnum and read with
    /// ConfigSerializer.ToEnum.
    /// </summary>
    public CopyWrapperColumns               WrapperColumns = CopyWrapperColumns.All;

    #endregion


    #region Colors

    /// <summary>
    /// Readonly and never serialized, so it has the same value in every instance.
    /// </summary>
    public readonly Color                   DefaultBackColor = Color.AntiqueWhite;
    /// <summary>
    /// Each ColorSetting gets two StringTable values and a default colour; only its Value is loaded
    /// and saved.
    /// </summary>
    public ColorSetting                     ProgressBarColor      = new ColorSetting(StringTable.hbt(), Color.Turquoise  , StringTable.hbu());
    public ColorSetting                     RunningColor          = new ColorSetting(StringTable.hbv(), Color.PaleGreen  , StringTable.hbw());
    public ColorSetting                     QueuedColor           = new ColorSetting(StringTable.hbx(), Color.Tan        , StringTable.hby());
    public ColorSetting                     DriveUnavailableColor = new ColorSetting(StringTable.hbz(), Color.LightPink  , StringTable.hca());
    public ColorSetting                     ErrorColor            = new ColorSetting(StringTable.hcb(), Color.LightPink  , StringTable.hcc());

    #endregion


    #region Export/Import

    /// <summary>
    /// Both paths start empty, and Serialize skips them until they hold text.
    /// </summary>
    public String                           LastImportExportPath = String.Empty;
    public String                           LastBackupRestorePath = String.Empty;

    #endregion


    #region Aggregate

    /// <summary>
    /// Seconds: the run-later and ask-later delay RunScheduleDialog offers. The default is 2000.
    /// </summary>
    public Int32                            ScheduleAskToRunDelay = 2000;

    #endregion


    #region State

    public object                           SyncRoot = new object();
    /// <summary>
    /// Backing field of IsModified2. The string constructor and Serialize use it directly, so
    /// loading or saving never raises SettingsChanged.
    /// </summary>
    bool                                    isModified;

    #endregion


    #region Statics

    /// <summary>
    /// Static colours shared by every instance and never part of the settings string.
    /// </summary>
    public static readonly Color            WarningColor        = Color.Coral;
    public static readonly Color            SuccessColor        = Color.LimeGreen;
    #endregion

    #endregion
  }


  /// <summary>
  /// Default geometries for the three windows. The UserSettings field initializers pass them to new
  /// WindowGeometry(...), and a stored geometry entry replaces the field at load time.
  /// </summary>
  static class WindowGeometries
  {
    #region Fields

    /// <summary>
    /// Each default pairs a size with a position; the three windows differ only in their sizes and
    /// starting points.
    /// </summary>
    public static readonly WindowGeometry DefaultMainGeometry = new WindowGeometry(new Size(788, 770), new Point(100, 100), false);
    public static readonly WindowGeometry DefaultHistoryGeometry = new WindowGeometry(new Size(750, 700), new Point(150, 150), false);
    public static readonly WindowGeometry DefaultCopyJournalGeometry = new WindowGeometry(new Size(750, 700), new Point(200, 200), false);

    #endregion
  }
}
