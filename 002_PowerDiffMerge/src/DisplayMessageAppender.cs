/*
 * Shows each log4net event it receives as an error dialog through the dialog service, with the
 * rendered text as the message, the capitalised level name as the caption and the base exception's
 * message as the extra text.
 */
using PowerDiffMergeGUI.Util;
using log4net.Appender;
using log4net.Core;
using Utilities.Annotations;

namespace PowerDiffMerge {
  namespace Logging {
    /// <summary>
    /// Defines the means by which to display output for a error message to the user.
    /// </summary>
    [UsedImplicitly]
    public class DisplayMessageAppender : AppenderSkeleton
    {
      protected override void Append(LoggingEvent loggingEvent)
      {
        var message = RenderLoggingEvent(loggingEvent);

        // A 300-character message becomes its first 250 characters followed by " ...".
        if (message.Length > 250) {
          message = message.Substring(0, 250) + @" ...";
        }

        var level = loggingEvent.Level.Name;
        // For example, the level name ERROR gives the caption Error.
        var caption = level.Substring(0, 1).ToUpper() + level.Substring(1).ToLower();

        var exceptionMessage = string.Empty;
        if (loggingEvent.ExceptionObject != null) {
          exceptionMessage = loggingEvent.ExceptionObject.GetBaseException().Message;
        }

        dialogService_a.showDialog(null, exceptionMessage, message,
          caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }

      private IDialogService dialogService_a = new DialogService();
    }
  }
}
