/*
 * Revit calls Execute when the external event built on this handler is raised, and the handler
 * then passes the window it was constructed with to AdditionalDetailsService.
 */
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Runs the window's selection and insertion of details in Revit's API context.
    /// </summary>
    public class AdditionalDetailsServiceSelectAndInsertEventHandler : IExternalEventHandler
    {
        private readonly DetailsOnVerticalFace _window;

        public AdditionalDetailsServiceSelectAndInsertEventHandler(DetailsOnVerticalFace window)
        {
            _window = window;
        }

        /// <summary>
        /// The app argument goes unused, so the service works only from the stored window.
        /// </summary>
        public void Execute(UIApplication app) => AdditionalDetailsService.SelectAndInsert(_window);

        public string GetName() => nameof(AdditionalDetailsServiceSelectAndInsertEventHandler);
    }
}
