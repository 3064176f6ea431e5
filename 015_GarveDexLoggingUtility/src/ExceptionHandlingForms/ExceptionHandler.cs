/*
 * Shows an exception in a modal FormExceptionHandler dialog and disposes the form after the user
 * closes it.
 */
using System;
using System.Windows.Forms;

namespace GarveDex.LoggingUtility.ExceptionHandlingForms
{
    public class ExceptionHandler
    {
        public static void Show(Exception ex)
        {
            var formExceptionHandler = new FormExceptionHandler(ex);
            formExceptionHandler.ShowDialog();
            // ShowDialog does not dispose the form on close, so it is disposed here.
            formExceptionHandler.Dispose();
        }

        public static void Show(Exception ex, string text, string caption)
        {
            var formExceptionHandler = new FormExceptionHandler(ex, text, caption);
            formExceptionHandler.ShowDialog();
            formExceptionHandler.Dispose();
        }
    }
}
