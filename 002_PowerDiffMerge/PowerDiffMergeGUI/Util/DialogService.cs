using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace PowerDiffMergeGUI {
  namespace Util {
    /// <summary>
    /// Shows messages to the user in WPF message boxes.
    /// </summary>
    public class DialogService : IDialogService
    {
      /// <summary>
      /// Scheduler of the UI thread. A dialog asked for from a task is shown through it, so the
      /// message box is always owned by the UI thread.
      /// </summary>
      public static TaskScheduler DisplayScheduler { get; set; }

      public MessageBoxResult showDialog(Window owner, string message, string details, string caption,
        MessageBoxButton button, MessageBoxImage image)
      {
        // Empty parts are left out, so a message without details shows only the message.
        string text = string.Join(Environment.NewLine + Environment.NewLine,
          new[] { message, details }.Where(part => !string.IsNullOrEmpty(part)));

        if (DisplayScheduler != null && Task.CurrentId.HasValue && TaskScheduler.Current != DisplayScheduler)
        {
          return Task.Factory.StartNew(() => MessageBox.Show(owner, text, caption, button, image),
            CancellationToken.None, TaskCreationOptions.None, DisplayScheduler).Result;
        }
        return MessageBox.Show(owner, text, caption, button, image);
      }
    }
  }
}
