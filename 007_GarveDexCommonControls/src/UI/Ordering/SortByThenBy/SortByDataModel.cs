/*
 * Describes one sort level: the chosen sort parameter, stored by its Guid, and its direction, plus
 * a callback that tells the owner whenever either changes. For XML serialization only
 * SortParamByGuid, Ascending and Descending are kept; the live option list and the callback are
 * excluded.
 */
using GarveDex.Common.Collections;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Filtering.Revit;
using GarveDex.Common.HelperFunctions;
using GarveDex.Common.ValueProviders;
using GarveDex.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GarveDex.CommonControls.UI.Ordering.SortByThenBy
{
    public class SortByDataModel
    {
        [XmlIgnore]
        public Action MyParentCallback;

        [XmlIgnore]
        public int GroupName { get; set; }

        public string SortParamByGuid { get; set; }

        /// <summary>
        /// Ascending and Descending are two views of the single _ascending field, so setting
        /// Descending to true makes Ascending false. Both setters run the callback even when the
        /// value does not change.
        /// </summary>
        public bool Ascending { 
            get
            {
                return _ascending;
            }
            set
            {
                _ascending = value;
                MyParentCallback?.Invoke();
            }
        }
        public bool Descending 
        { 
            get
            {
                return !_ascending;
            }
            set
            {
                _ascending = !value;
                MyParentCallback?.Invoke();
            }
        }


        [XmlIgnore]
        public IFilterBy<Element, Parameter, object> CurrentSort
        {
            get
            {
                // AvailableSortings must be assigned before this is read; an unknown Guid yields
                // null.
                return AvailableSortings.FirstOrDefault(x => x.Guid == SortParamByGuid);
            }
            set
            {
                // Assigning null is ignored: the previous Guid is kept and no callback is raised.
                if (value != null)
                {
                    SortParamByGuid = value.Guid;
                    MyParentCallback?.Invoke();
                }
            }
        }

        [XmlIgnore]
        public List<IFilterBy<Element, Parameter, object>> AvailableSortings { get; set; }

        /// <summary>
        /// New instances sort ascending until told otherwise.
        /// </summary>
        private bool _ascending = true;
    }
}
