/*
 * Creates or updates the detail views of a group of assembly instances that share the given
 * assembly's type name. The constructor splits that group into one main assembly and secondary
 * ones. Update then runs DetailViewMakeshiftAssemblyUpdater for the main assembly's frames and,
 * depending on configuration, either updates the views of the other assemblies of the main type or
 * deletes them. The updater's persistence link element must be set before each
 * UpdateVirtualAssemblies call.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class MultiAssemblyPlusFreeDetailViewsManager
    {
        private readonly UIApplication _uiApp;
        private readonly UIDocument _uiDoc;
        private readonly AssemblyInstance _assembly;
        private readonly DefaultWorkShopmanager _workshopConfiguration;
        private readonly MainAssemblyBase _mainAndSecondaryAssemblies;

        private readonly ISmartTags _taggingManager;
        private readonly Transaction _tr;

        private ISmartDimensionsAvailableParameterFilters _documentParametersProvider;
        private readonly AssemblyPartialUpdateSettings _frameAssemblyUpdateSettings;

        /// <summary>
        /// Leaves the tagging manager, the transaction and the partial update settings null.
        /// </summary>
        public MultiAssemblyPlusFreeDetailViewsManager(UIApplication uiApp, AssemblyInstance assembly, DefaultWorkShopmanager workshopConfiguration, ISmartDimensionsAvailableParameterFilters documentParametersProvider)
        {
            this._uiApp = uiApp;
            this._uiDoc = uiApp.ActiveUIDocument;
            this._assembly = assembly;
            this._workshopConfiguration = workshopConfiguration;

            // Runs only after _uiDoc and _assembly are assigned, because it reads both.
            this._mainAndSecondaryAssemblies = InitMainAndSecondaryAssemblies();

            this._documentParametersProvider = documentParametersProvider;

        }

        public MultiAssemblyPlusFreeDetailViewsManager(UIApplication uiApp, AssemblyInstance assembly, DefaultWorkShopmanager workshopConfiguration, ISmartDimensionsAvailableParameterFilters documentParametersProvider, ISmartTags taggingManager, Transaction tr,  AssemblyPartialUpdateSettings frameAssemblyUpdateSettings=null)
        {
            this._taggingManager = taggingManager;
            this._uiApp = uiApp;
            this._uiDoc = uiApp.ActiveUIDocument;
            this._assembly = assembly;
            this._workshopConfiguration = workshopConfiguration;

            this._mainAndSecondaryAssemblies = InitMainAndSecondaryAssemblies();

            this._tr = tr;

            this._documentParametersProvider = documentParametersProvider;

            this._frameAssemblyUpdateSettings = frameAssemblyUpdateSettings;
        }

        private MainAssemblyBase InitMainAndSecondaryAssemblies()
        {
            // Collects all instances whose assembly type name matches that of the given assembly.
            List<AssemblyInstance> secondaryAssemblies = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfType(_uiDoc.Document, _assembly.AssemblyTypeName); ;

            AssemblyInstance mainAssembly =  FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(secondaryAssemblies);
            // Falls back to the first instance when none is found by owning views; with no
            // instances, the main assembly stays null and the secondary list is empty.
            if (mainAssembly == null)
            {
                if (secondaryAssemblies.Any())
                {
                    mainAssembly = secondaryAssemblies[0];
                }
            }
            if (mainAssembly != null)
            {
                // Removes the main assembly by Id so it is not also treated as a secondary one.
                secondaryAssemblies.RemoveAll(x => x.Id == mainAssembly.Id);
            }

            return new MainAssemblyBase(mainAssembly, secondaryAssemblies);
        }

        public void Create(List<WallAndFrames> frameHosts)
        {
            this.Update(frameHosts, false);
        }

        /// <summary>
        /// calledFromUpdate is only forwarded to the updater; Create passes false.
        /// </summary>
        public void Update(List<WallAndFrames> frameHosts, bool calledFromUpdate)
        {
            //Create main(frames) and secondary(secondary framing elements) Assembly arrays.
            AssemblyAndFramesInAssembly mainAssemblyAndFrames = GetMainAssemblyAndItFrames(frameHosts);

            DetailViewMakeshiftAssemblyUpdater detailViewMakeshiftAssemblyUpdater = new DetailViewMakeshiftAssemblyUpdater(this._uiApp, this._workshopConfiguration,this._taggingManager,this._tr, this._documentParametersProvider,calledFromUpdate, this._frameAssemblyUpdateSettings);


            //Set the reference element for persistance!!! This function has to be called before caling: " updaterSA.UpdateVirtualAssemblies(mainAssemblyAndFrames.FrameHostAndFrames)"
            detailViewMakeshiftAssemblyUpdater.SetMainElementForLinkBetweenViewAndElement(mainAssemblyAndFrames.Assembly);

            //Create Updates Views for Main Assembly
            detailViewMakeshiftAssemblyUpdater.UpdateVirtualAssemblies(mainAssemblyAndFrames.FrameHostAndFrames);

            //Secondary Assemlies-------------
            if (this.CreateUpdateViewsOnlyForPrimaryAssembly())
            {
                // In this configuration, the views returned by GetAllViewsOfHost with true are
                // deleted for each assembly of the main type instead of being updated.
                foreach (var assembly in this._mainAndSecondaryAssemblies.AllAssembliesOfMainType)
                {
                    //Purge Views That Are not need for this secondary assemblies
                    DocumentUtils.Delete<View>(detailViewMakeshiftAssemblyUpdater.GetAllViewsOfHost(assembly, true), this._uiDoc.Document);
                }
            }
            else
            {
                foreach (var assembly in this._mainAndSecondaryAssemblies.AllAssembliesOfMainType)
                {
                    // Re-pointing the link element first makes the views for this assembly persist
                    // their link to it and not to the previous assembly.
                    detailViewMakeshiftAssemblyUpdater.SetMainElementForLinkBetweenViewAndElement(assembly);
                    // The frames for each assembly come from the multi-host info persisted on that
                    // assembly.
                    detailViewMakeshiftAssemblyUpdater.UpdateVirtualAssemblies(MultiHostAssemblyInstanceInfo.GetFromAssembly(assembly, FrameAssemblyType.Frame).FrameHostAndFrames);
                }
            }

        }

        private bool CreateUpdateViewsOnlyForPrimaryAssembly()
        {
            // A missing workshop configuration counts as primary-only, so in that case secondary
            // views are deleted.
            return this._workshopConfiguration == null || this._workshopConfiguration.AssemblyViewsConfig.CreateDetailViewsOnlyForPrimaryAssembly;
        }

        private AssemblyAndFramesInAssembly GetMainAssemblyAndItFrames(List<WallAndFrames> frameHostAndFrames)
        {
        
           // With no assemblies of the main type, the given assembly is used with the caller's
           // frames. Otherwise the frames come from the info persisted on the main assembly, and
           // the frameHosts argument is not used.
           if (this._mainAndSecondaryAssemblies == null || this._mainAndSecondaryAssemblies.AllAssembliesOfMainType == null || this._mainAndSecondaryAssemblies.AllAssembliesOfMainType.Any() == false)
            {
                return new AssemblyAndFramesInAssembly(this._assembly, frameHostAndFrames);

            }
            return MultiHostAssemblyInstanceInfo.GetFromAssembly(this._mainAndSecondaryAssemblies.MainAssemblie, FrameAssemblyType.Frame);
     


        }

    }
}
