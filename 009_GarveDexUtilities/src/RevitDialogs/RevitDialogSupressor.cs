/*
 * Dialog handlers with the signature of Revit's DialogBoxShowing event, each answering certain
 * dialogs automatically instead of leaving them to the user.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Utilities.RevitDialogs
{
    public class RevitDialogSupressor
    {

        /// <summary>
        /// The list is public and mutable, so callers can add texts. Matching is exact, including
        /// the double space inside the first entry.
        /// </summary>
        public static List<string> supressDialogTexts = new List<string>()
        {
            //No good view could be found dialog - english
            @"There is no open view that shows any of the highlighted elements.  Searching through the closed views to find a good view could take a long time.  Continue?",
            @"No good view could be found.",
            //russian
            @"Не существует открытого вида, на котором отображаются какие-либо из выделенных элементов. Поиск подходящего вида среди закрытых может занять много времени. Продолжить?",
            @"Невозможно подобрать подходящий вид.",
            //german
            @"Es gibt keine geöffnete Ansicht, die alle hervorgehobenen Elemente anzeigt. Das Durchsuchen der geschlossenen Ansichten für eine gute Ansicht kann einige Zeit in Anspruch nehmen. Fortfahren?",
            @"Es wurde keine gute Ansicht gefunden."
        };

        public static void Application_DialogBoxShowing_NoGoodViewFound(
  object sender,
  Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs e)
        {
            // Message is read from TaskDialogShowingEventArgs; other argument kinds make the cast
            // null and are left alone.
            TaskDialogShowingEventArgs args = e as TaskDialogShowingEventArgs;

            if (args != null && supressDialogTexts.Any(x => x == args.Message))
            {
                args.OverrideResult(1001);
            }
        }

        /// <summary>
        /// Matches by dialog id rather than by text, and swallows any exception so that a failed
        /// override does not escape the event.
        /// </summary>
        internal static void Application_DialogBoxShowing(object sender, Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs e)
        {
            try
            {
                if (e.DialogId == "1211")
                {
                    e.OverrideResult(1);
                }
            }
            catch
            {
            }
        }
    }
}
