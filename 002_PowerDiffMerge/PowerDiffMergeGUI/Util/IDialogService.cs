using System.Windows;

namespace PowerDiffMergeGUI {
  namespace Util {
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IDialogService
    {
      /// <summary>
      /// Show a message box with the message and its details
      /// </summary>
      /// <param name="owner">owner window, or null</param>
      /// <param name="message">message, may be empty</param>
      /// <param name="details">details of the message, may be empty</param>
      /// <param name="caption">caption of the message box</param>
      /// <param name="button">buttons to show</param>
      /// <param name="image">image to show</param>
      /// <returns>the button the user chose</returns>
      MessageBoxResult showDialog(Window owner, string message, string details, string caption,
        MessageBoxButton button, MessageBoxImage image);
    }
  }
}
