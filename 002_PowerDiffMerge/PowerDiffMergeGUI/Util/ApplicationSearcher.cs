using Microsoft.Win32;

namespace PowerDiffMergeGUI {
  namespace Util {
    /// <summary>
    /// Finds the programs that Windows opens files with.
    /// </summary>
    public static class ApplicationSearcher
    {
      private const string OpenCommandKey_c = @"shell\open\command";

      /// <summary>
      /// Get the program registered in HKEY_CLASSES_ROOT to open files with the given extension
      /// </summary>
      /// <param name="extension">file extension without the dot, e.g. pdf</param>
      /// <returns>path of the program, or an empty string when none is registered</returns>
      public static string getApplicationForExtension(string extension)
      {
        // HKCR\.pdf names the file type, whose open command starts with the program, quoted when
        // its path holds spaces: "C:\Program Files\Reader\reader.exe" "%1"
        using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey("." + extension))
        {
          string fileType = extensionKey == null ? null : extensionKey.GetValue(string.Empty) as string;
          if (string.IsNullOrEmpty(fileType))
          {
            return string.Empty;
          }
          using (RegistryKey commandKey = Registry.ClassesRoot.OpenSubKey(fileType + @"\" + OpenCommandKey_c))
          {
            string command = commandKey == null ? null : commandKey.GetValue(string.Empty) as string;
            if (string.IsNullOrEmpty(command))
            {
              return string.Empty;
            }
            command = command.Trim();
            if (command.StartsWith("\""))
            {
              int closingQuote = command.IndexOf('"', 1);
              return closingQuote < 0 ? command.Substring(1) : command.Substring(1, closingQuote - 1);
            }
            int firstSpace = command.IndexOf(' ');
            return firstSpace < 0 ? command : command.Substring(0, firstSpace);
          }
        }
      }
    }
  }
}
