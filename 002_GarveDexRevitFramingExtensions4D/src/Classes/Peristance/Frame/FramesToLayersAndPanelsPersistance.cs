/*
 * Saves one framing layer's TotalFrame into the wall frame extensible storage entity of a Revit
 * element. PersistOn gets or creates the schema, loads the element's existing string map when
 * there is one, and registers the layer in the LayerFrames index rebuilt from that map. It then
 * writes the index and each frame component as XML through PersistKeyValue, under keys taken from
 * the layer's DicNames. The whole map is written back and the entity is set on the element at the
 * end, so entries for other layers already on the element are kept. SetEntity changes the
 * document, so the call needs an open Revit transaction.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using static GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameUtils;
using GarveDex.GlobalConstants.Constants;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Peristance.Frame
{
    public class FramesToLayersAndPanelsPersistance
    {
        private Schema _schema;
        private HostObjectLayerForConfig _layer;
        /// <summary>
        /// Starts empty for each instance and is replaced by the element's stored map only when the
        /// element already holds a valid entity; otherwise the new entity receives this map as it
        /// stands.
        /// </summary>
        private IDictionary<string, string> _stringMap = new Dictionary<string, string>();

        public FramesToLayersAndPanelsPersistance()
        {
        }
        public void PersistOn(TotalFrame frame, Element element, HostObjectLayerForConfig layer)
        {
            try
            {            
                _layer = layer;

                // The field name below comes from the same class, so schema and field always
                // match. When the schema cannot be obtained, nothing is written and no error is
                // raised.
                _schema = WallFrameDataPerisistance.GetOrCreateSchema();

                if (_schema is not null)
                {
                    Entity entity = new(_schema);

                    // GetEntity gives an invalid entity when the element has none stored for this
                    // schema; the fresh entity built above is then used instead.
                    Entity wallFrameEntity = element.GetEntity(_schema);
                    var wallFrameFields = _schema.GetField(
                        WallFrameDataPerisistance.FieldName);

                    if (wallFrameEntity.IsValid())
                    {
                        entity = wallFrameEntity;
                        _stringMap = entity.Get<IDictionary<string, string>>(
                            wallFrameFields);
                    }



                    // The index must be rebuilt from the map before AddUpdate so layers stored
                    // earlier stay in it. _layer is replaced by AddUpdate's result, whose DicNames
                    // supply every key written below.
                    LayerFrames allFrames = GetLayerFramesInfo(_stringMap);
                    _layer = allFrames.AddUpdate(_layer);

                    // PersistKeyValue overwrites an existing key, so this key holds one serialized
                    // index however many times the frame is saved.
                    PersistKeyValue("WallLayerFrames", allFrames);//This is geting added every time.

                    // Null components are skipped, so whatever XML the map already holds under
                    // that key is left unchanged.
                    PersistKeyValue(_layer.DicNames.SideSegments, frame.SideSegments);
                    PersistKeyValue(_layer.DicNames.VerticalFrameSegmentGroups,
                        frame.VerticalSegmentGroups);
                    PersistKeyValue(_layer.DicNames.MiddleStudManager, frame.MiddleStudManager);
                    PersistKeyValue(_layer.DicNames.TopLeftProfileSegmentGroup,
                        frame.TopLeftProfileSegmentGroup);
                    PersistKeyValue(_layer.DicNames.TopRightProfileSegmentGroup,
                        frame.TopRightProfileSegmentGroup);
                    PersistKeyValue(_layer.DicNames.BottomLeftProfileSegmentGroup,
                        frame.BottomLeftProfileSegmentGroup);
                    PersistKeyValue(_layer.DicNames.BottomRightProfileSegmentGroup,
                        frame.BottomRightProfileSegmentGroup);
                    PersistKeyValue(_layer.DicNames.BottomPad, frame.BottomPad);
                    PersistKeyValue(_layer.DicNames.TopCover, frame.TopCover);
                    PersistKeyValue(_layer.DicNames.CommonWallFrameInfo,
                        frame.CommonWallFrameInfo);
                    PersistKeyValue(_layer.DicNames.TopProfileNodes, frame.TopProfileNodes);
                    PersistKeyValue(_layer.DicNames.BottomProfileNodes, frame.BottomProfileNodes);
                    PersistKeyValue(_layer.DicNames.FrameOpenings, frame.FrameOpenings);
                    PersistKeyValue(_layer.DicNames.TJoinsManger, frame.TJoinsManger);
                    PersistKeyValue(_layer.DicNames.DefaultFrameInfo, frame.DefaultFrameInfo);
                    PersistKeyValue(_layer.DicNames.NoggingManagers, frame.NoggingManagers);
                    PersistKeyValue(_layer.DicNames.VerticalNoggingManagers,
                        frame.VerticalNoggingManagers);
                    PersistKeyValue(_layer.DicNames.CutOpeningNoggingManagers,
                        frame.CutOpeningNoggingManagers);
                    PersistKeyValue(_layer.DicNames.VerticalFreeNoggingManager,
                        frame.VerticalFreeNoggingManager);
                    PersistKeyValue(_layer.DicNames.FrameDetailsId, frame.FrameDetailsId);
                    PersistKeyValue(_layer.DicNames.VerticalHoleManager, frame.VerticalHoleManager);
                    PersistKeyValue(_layer.DicNames.DetailsOnHorizontalManager,
                        frame.DetailsOnHorizontalManager);
                    PersistKeyValue(_layer.DicNames.DetailsOnStudsJoistsManager,
                        frame.DetailsOnStudsJoistsManager);
                    PersistKeyValue(_layer.DicNames.AdditionalDetailsManager,
                        frame.AdditionalDetailsManager);
                    PersistKeyValue(_layer.DicNames.AdditionalElementsManager,
                        frame.AdditionalElementsManager);
                    PersistKeyValue(_layer.DicNames.BracingManager, frame.BracingManager);
                    PersistKeyValue(_layer.DicNames.BracingGroupManager, frame.BracingGroupManager);
                    PersistKeyValue(_layer.DicNames.SplitsOfFrame, frame.SplitsOfFrame);
                    PersistKeyValue(_layer.DicNames.ExternalAdditionalFrameElements,
                        frame.ExternalAdditionalFrameElements);
                    PersistKeyValue(_layer.DicNames.AdditionalHorizontalElements, frame.AdditionalHorizontalElements);
                    PersistKeyValue(_layer.DicNames.AdditionalVerticalElements, frame.AdditionalVerticalElements);

                    // Writing the map back and calling SetEntity last means nothing reaches the
                    // element until every key is updated; SetEntity replaces any entity of this
                    // schema already on the element.
                    entity.Set<IDictionary<string, string>>(wallFrameFields, _stringMap);
                    element.SetEntity(entity);

                }
            }
            catch
            {
                throw;

            }
            
        }
        /// <summary>
        /// Modify method to update or add dependign if object is not null
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void PersistKeyValue(string key, object value)
        {
            try
            {
                // A null value is ignored rather than stored or removed.
                if (value is not null)
                {
                    // An existing key is overwritten with the new XML and a missing one is added,
                    // so each key holds exactly one value.
                    if (_stringMap.ContainsKey(key))
                    {
                        _stringMap[key] = value.SerializeXml();
                    }
                    else
                    {
                        _stringMap.Add(key, value.SerializeXml());
                    }
                }
            }
            catch
            {
                throw;

            }
            
        }

    }
}
