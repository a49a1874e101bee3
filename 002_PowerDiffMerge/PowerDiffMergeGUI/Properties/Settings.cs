using System.Collections.Specialized;
using System.Configuration;

namespace PowerDiffMergeGUI {
  namespace Properties {
    /// <summary>
    /// User settings of PowerDiffMerge. The defaults stand in the program's configuration, in the
    /// userSettings section named after this class.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
      private static readonly Settings default_a = (Settings)Synchronized(new Settings());

      public static Settings Default
      {
        get { return default_a; }
      }

      /// <summary>
      /// Program that opens PDF files
      /// </summary>
      [UserScopedSetting]
      public string PathToPdfReader
      {
        get { return (string)this["PathToPdfReader"]; }
        set { this["PathToPdfReader"] = value; }
      }

      /// <summary>
      /// File types merged as external files
      /// </summary>
      [UserScopedSetting]
      public StringCollection MergableExternalFiles
      {
        get { return (StringCollection)this["MergableExternalFiles"]; }
        set { this["MergableExternalFiles"] = value; }
      }

      /// <summary>
      /// File types merged as Statemate chart files
      /// </summary>
      [UserScopedSetting]
      public StringCollection MergableStatemateFiles
      {
        get { return (StringCollection)this["MergableStatemateFiles"]; }
        set { this["MergableStatemateFiles"] = value; }
      }
    }
  }
}
