/*
 * Drives the modeless form for adding details on vertical faces, and the pick loops for adding and
 * deleting them. Only one window is tracked at a time, in a static dictionary under a process-wide
 * key. Asking again restores and activates that window, and closing it frees the key. The window
 * is given an ExternalEvent built around it, because a modeless window cannot change the Revit
 * model directly. Deletion uses the current selection when it holds matching elements; otherwise
 * it keeps prompting for picks until the user stops.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.SelectionFilter;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Windows;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using static GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsService
    {
        /// <summary>
        /// Generated once per process and shared by all instances, so every service uses the same
        /// window slot.
        /// </summary>
        private static string GUID = Guid.NewGuid().ToString();

        public static Dictionary<string, Window> SingletonInstance = new Dictionary<string, Window>();

        public static void ActivateExistingWindow(string guid)
        {
            SingletonInstance[guid].WindowState = WindowState.Normal;

            SingletonInstance[guid].Activate();
        }

        void InitalizeForm(string guid, Window window)
        {
            SingletonInstance[guid] = window;
            SingletonInstance[guid].Closed += form_Closed;
        }

        /// <summary>
        /// Removing the key lets the next PromptToAddDetails build a new window instead of
        /// activating a closed one.
        /// </summary>
        void form_Closed(object sender, EventArgs e)
        {
            if (SingletonInstance != null && SingletonInstance.ContainsKey(GUID))
            {
                SingletonInstance.Remove(GUID);
            }
        }

        /// <summary>
        /// Prompt user to set settings and select elements which will get settings applied.
        /// </summary>
        public Result PromptToAddDetails(
            UIDocument uiDoc,
            string formCaption
        )
        {
            // A missing key or a null entry means there is no live window, so a fresh one is
            // created. Otherwise the existing window is brought to the front.
            if (!SingletonInstance.ContainsKey(GUID) || SingletonInstance[GUID] == null)
            {
                SelectionUtils.ClearSelection(uiDoc);

                var window = new DetailsOnVerticalFace(uiDoc);

                InitalizeForm(GUID, window);

                ExternalEvent exEvent = ExternalEvent.Create(new AdditionalDetailsServiceSelectAndInsertEventHandler(window));

                window.SetEventParams(exEvent);

                GarveDex.Common.UI.RevitOwnerWindowHandler.SetOwner(window);

                window.Title = formCaption;

                window.Show();
            }
            else
            {
                ActivateExistingWindow(GUID);
            }

            return Result.Succeeded;
        }

        public static void SelectAndInsert(DetailsOnVerticalFace form)
        {
            try
            {
                List<FamilyInstance> studs = new List<FamilyInstance>();

                var element = SelectStudOrPlate(out XYZ pickedPoint, form.uiDoc);

                // Saves the current dropdown choices as defaults before picking starts, so every
                // detail made in this loop uses the same settings.
                new DetailOnVerticalConfigVm(form.C).UpdateDefaultStudsSides();

                // Details are created for each picked stud on its own. The loop ends when the pick
                // returns null, and any exception also ends it silently.
                while (element != null)
                {
                    studs = new List<FamilyInstance>();

                    studs.Add(element);

                    new AdditionalDetailsCreatorSimple(form.uiDoc.Document, form.C)
                        .Create(studs);

                    element = SelectStudOrPlate(out pickedPoint, form.uiDoc);
                }
            }
            catch { }
            finally
            {
                // The form is made visible again whether the loop ended normally or through an
                // exception.
                form.Visibility = Visibility.Visible;
            }
        }

        static FamilyInstance SelectStudOrPlate(out XYZ pickedPoint, UIDocument uiDoc)
        {
            return StudSelectionManager.GetSingleStud(uiDoc, out pickedPoint);
        }

        public static Result PromptToDeleteDetails(UIDocument uiDoc)
        {
            try
            {
                var faceBased = new FaceBasedstructuralFilter();

                var studFilter = new StudSelectionFilter(true);

                var combinedFilter = new LogicalOrSelectionFilter(faceBased, studFilter);

                // Pre-selected studs or face-based structural elements are processed directly.
                // Only an empty selection starts the interactive pick loop.
                var studsAndDetails = SelectionUtils.GetElementsFromSelection(uiDoc, combinedFilter);

                if (studsAndDetails.Count == 0)
                {
                    var element = WallStudSelectionManager.GetSingleStudOrInstance(uiDoc,
                        out XYZ pickedPoint,
                        Ac.Mui.Localization.GetString("messageSelectStudOrPlate"),
                        combinedFilter);

                    // Each picked element is handled at once, in its own transaction inside
                    // DeleteOnVertical, until the pick returns null.
                    while (element != null)
                    {
                        AdditionalDetailsDeleter.DeleteOnVertical(uiDoc, element);

                        element = WallStudSelectionManager.GetSingleStudOrInstance(
                            uiDoc,
                            out pickedPoint,
                            Ac.Mui.Localization.GetString("messageSelectStudOrPlate"),
                            combinedFilter);
                    }
                }

                foreach (FamilyInstance item in studsAndDetails)
                {
                    AdditionalDetailsDeleter.DeleteOnVertical(uiDoc, item);
                }
            }
            catch
            {
            }

            return Result.Succeeded;
        }
    }
}
