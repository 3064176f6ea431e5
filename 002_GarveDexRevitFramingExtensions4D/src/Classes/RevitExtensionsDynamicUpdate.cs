/*
 * Switches off dynamic update in a Revit extensible-storage entity stored on the document's
 * project information. The schema is looked up by a fixed GUID, and the entity's boolean field is
 * set to false. Its map field is replaced by four named switches, all false, and the entity is
 * written back. Nothing happens when the schema is not loaded, the document or its project
 * information is null, or the entity is invalid. Any exception is discarded.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// class to control autodesk's extentions to enable dynamic update for families
    /// </summary>
    public class RevitExtensionsDynamicUpdate
    {
        #region menthods

        /// <summary>
        /// Writing the entity changes the document, so Revit requires the caller to have an open
        /// transaction; a failure here is caught and ignored.
        /// </summary>
        public static void TurnOffRevitExtensionsDynamicUpdate(Document doc)
        {
            try
            {


                var flExtensionsDynamicUpdateSchema = GetRevitExtensionsDynamicUpdateSchema();

                if (flExtensionsDynamicUpdateSchema != null && doc != null && doc.ProjectInformation != null)
                {
                    // GetEntity returns an invalid entity when project information holds no data
                    // for this schema, which the IsValid check filters out.
                    var extenEntiy = doc.ProjectInformation.GetEntity(flExtensionsDynamicUpdateSchema);

                    if (extenEntiy != null && extenEntiy.IsValid())
                    {
                        extenEntiy.Set(FieldEnableDynamicUpdate, false);

                        // value contains configs for dynamic update value
                        IDictionary<string, bool> dynamicStateSwitches = new Dictionary<string, bool>()
                        {
                            { "DReinfBeam" , false },
                            { "DReinfColumn" , false },
                            { "DReinfFootingSpread" , false },
                            { "DReinfWall" , false },
                        };
                        // The whole map value is replaced, so keys stored before that are not in
                        // this dictionary are dropped.
                        extenEntiy.Set(FieldEnableDynamicUpdateExtensions, dynamicStateSwitches);

                        // Changes made with Set exist only on the entity copy until SetEntity
                        // stores them on the element.
                        doc.ProjectInformation.SetEntity(extenEntiy);

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Schema.Lookup returns null when no schema with this GUID is loaded in the session.
        /// </summary>
        public static Schema GetRevitExtensionsDynamicUpdateSchema()
        {
            //ExtensionsDynamicUpdate schema
            return Schema.Lookup(new Guid(ExtensionsDynamicUpdateSchemaGUID));
        }
        #endregion

        #region static and const fields

        /// <summary>
        /// ExtensionsDynamicUpdate schema
        /// </summary>
        public static string ExtensionsDynamicUpdateSchemaGUID = "a374c6a6-0384-41a3-b052-7947262d222f";

        /// <summary>
        /// ExtensionsDynamicUpdate dynamic update
        /// </summary>
        public static string FieldEnableDynamicUpdate = "EnableDynamicUpdate";

        /// <summary>
        /// ExtensionsDynamicUpdate dynamic update dictionary
        /// </summary>
        public static string FieldEnableDynamicUpdateExtensions = "DynamicUpdateExtensions";
        #endregion
    }
}
