using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Calculate.Intersections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Frames one layer of a host: the host and the frame made for the layer.
    /// </summary>
    public class WallFramingManager
    {
        public WallFramingManager(FramingHost frameHost, TotalFrame frame)
        {
            FrameHost = frameHost;
            Frame = frame;
        }

        public FramingHost FrameHost { get; }

        public TotalFrame Frame { get; }

        /// <summary>The top profile as the host needs it now.</summary>
        public ProfileSegmentModel<TopProfileSegment> NeededTopProfileModel { get; set; }

        /// <summary>The bottom profile as the host needs it now.</summary>
        public ProfileSegmentModel<BottomProfileSegment> NeededBottomProfileModel { get; set; }

        /// <summary>
        /// The profile segment that the line through <paramref name="point"/> along <paramref name="bottomToTop"/>
        /// meets nearest to the point, with where it meets it; each segment's line is taken from
        /// <paramref name="transform"/> where it holds one and lengthened at both ends by
        /// <paramref name="lengthenDist"/>. Null where it meets none.
        /// </summary>
        public static T FindJoinsToProfile<T>(XYZ point, LeftProfileSegmentGroup<T> left,
            RightProfileSegmentGroup<T> right, XYZ bottomToTop, out XYZ intersectionPoint, double lengthenDist,
            OffsetTransform transform) where T : ProfileSegment
        {
            intersectionPoint = null;
            T found = null;
            var line = LineUtils.NewLineUnbound(point, bottomToTop);
            foreach (var segment in left.Segments.Concat(right.Segments))
            {
                var curve = transform?.TransformCurve(segment.UID) ?? segment.ProfileCurve?.GetCurve();
                if (curve is Line segmentLine && lengthenDist > 0)
                {
                    curve = segmentLine.LengthenLine(lengthenDist);
                }

                if (curve == null)
                {
                    continue;
                }

                foreach (var p in line.GetIntersectPoints(curve))
                {
                    if (intersectionPoint == null || p.DistanceTo(point) < intersectionPoint.DistanceTo(point))
                    {
                        intersectionPoint = p;
                        found = segment;
                    }
                }
            }

            return found;
        }

        public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame)
        {
            frame.FramingHost = frameHost;
            return new WallFramingManager(frameHost, frame);
        }

        /// <summary>
        /// The manager that frames the layer of the host anew with the framing configuration; the frame keeps the
        /// configuration's stud layout as its own.
        /// </summary>
        public WallFramingManager(FramingHost frameHost, CompoundStructureLayerInfo layer, DefaultFrameInfo framingConfiguration)
            : this(frameHost, new TotalFrame
            {
                FramingHost = frameHost,
                DefaultFrameInfo = framingConfiguration,
                CommonWallFrameInfo = new CommonWallFrameInfo
                {
                    FrameHostUniqueId = frameHost.UniqueId,
                    InitialConfigurationName = (framingConfiguration as FrameConfigurationInfo)?.ConfigurationName,
                    FrameV = frameHost.Fv,
                    StartToEndDirection = new GarveDex.Revit.Extentions.Serialization.XYZ(frameHost.Fv.LeftToRight),
                    ToolsSettings = framingConfiguration.DefaultWallFrame.ToolsSettings,
                    Filter = framingConfiguration.DefaultWallFrame.Filter,
                    StudSpacingType = framingConfiguration.DefaultVerticalStudsInfo.StudSpacingType,
                    FirstStudSpacingType = framingConfiguration.DefaultVerticalStudsInfo.FirstStudSpacingType,
                    Spacing = framingConfiguration.DefaultVerticalStudsInfo.Spacing,
                    DGL1 = framingConfiguration.DefaultVerticalStudsInfo.DGL1,
                    DGR1 = framingConfiguration.DefaultVerticalStudsInfo.DGR1,
                    SameStartEndOffset = framingConfiguration.DefaultVerticalStudsInfo.SameStartEndOffset
                }
            })
        {
            FrameHostProfile = HostObjectProfileInLayer.Create(frameHost, layer,
                ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration.DefaultCommonFramingSettings.ConfigType));
            Frame.LayerInfo = new TotalFrameLayerInfo(FrameHostProfile.NeededLayer);
        }

        /// <summary>The profile of the host in the layer that is framed.</summary>
        public HostObjectProfileInLayer FrameHostProfile { get; private set; }

        /// <summary>
        /// The frame's members as they were laid before (none on a first framing): a member laid again in the same
        /// place (its row, its index) takes over the element that stood there, with the settings kept on it.
        /// </summary>
        private TotalFrame _laid = new TotalFrame();

        /// <summary>
        /// Frames the layer between its side offsets: a bottom and a top row of plates along the layer, a stud at
        /// each end (its end segment with the end type and connection that the configuration gives for its join), and
        /// studs between them from the start at the frame's spacing (the first at its left offset, DGL1, where it has one), all family instances of the configured types. A door or window of the host keeps
        /// the spacing's studs out of its span: a stud stands at each side of it, a header of the plates' type above
        /// it and, where it stands over the studs' bottom, a sill below it, with cripples at the spacing above the
        /// header and below the sill (on the studs' spacing where the tool settings align cripples with studs, else at the
        /// spacing from the opening's left side), stored as the frame's openings with the opening settings that frame them
        /// (the size range's configuration where <see cref="OpeningConfigurationRanges"/> gives one, else the configuration's
        /// own, under its name). The frame is stored on the host under the
        /// layer's keys.
        /// Where the document lacks a configured type the user is told (once a frame) and nothing is made.
        /// </summary>
        public void FrameWall()
        {
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
            if (Types() == null)
            {
                return;
            }

            var layer = TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(FrameHost.DirectFrameHost)).AddUpdate(FrameHostProfile.NeededLayer);
            Frame.LayerInfo = new TotalFrameLayerInfo(layer);
            Frame.NoggingManagers = new NoggingManagers
            {
                Managers = Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings.Select(row => new NoggingsManager { Settings = new NoggingSettings { Settings = row } }).ToList()
            };
            Lay();
            Frame.PersistOn(FrameHost, layer);
        }

        /// <summary>
        /// Lays the frame's members again as <see cref="FrameWall"/> lays them, from the frame's stored model (its
        /// settings and types, its stud layout, its nogging rows, its openings, its splits and the moves and deletes
        /// kept on its studs) and the host as it is now; the studs of its other groups (added by hand) stay where they
        /// stand. A member laid again takes over the element of its place; the elements laid before that are laid no
        /// more are deleted, but for <paramref name="elementsToKeep"/>. Then its additional verticals are laid again by
        /// their settings by the members they stand by, its additional horizontals by theirs between their studs, and
        /// the beams joined from outside cut the studs they cross again. The frame is stored on its host. False, with
        /// nothing laid, where the frame has no settings or layer to lay by, its host no profile in the layer or the
        /// document lacks a type.
        /// </summary>
        public bool LayAgain(ICollection<ElementId> elementsToKeep)
        {
            if (Frame.DefaultFrameInfo == null || Frame.CommonWallFrameInfo == null || Frame.LayerInfo?.MainLayer == null)
            {
                return false;
            }

            FrameHostProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(FrameHost, Frame.LayerInfo.MainLayer, false, null);
            if (!FrameHostProfile.ValidateSingleSides() || Types() == null)
            {
                return false;
            }

            _laid = new TotalFrame
            {
                SideSegments = Frame.SideSegments ?? new List<EndFrameSegment>(),
                VerticalSegmentGroups = Frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>(),
                TopLeftProfileSegmentGroup = { Segments = Frame.TopLeftProfileSegmentGroup?.Segments ?? new List<TopProfileSegment>() },
                BottomLeftProfileSegmentGroup = { Segments = Frame.BottomLeftProfileSegmentGroup?.Segments ?? new List<BottomProfileSegment>() },
                FrameOpenings = Frame.FrameOpenings ?? new List<FrameOpening>(),
                NoggingManagers = Frame.NoggingManagers ?? new NoggingManagers()
            };
            var before = LaidBeams(_laid).ToList();
            Lay();
            var now = new HashSet<string>(LaidBeams(Frame));
            var doc = FrameHost.Document;
            foreach (var element in before.Where(x => !now.Contains(x)).Select(x => doc.GetElement(x)).Where(x => x != null))
            {
                if (elementsToKeep?.Contains(element.Id) != true)
                {
                    doc.Delete(element.Id);
                }
            }

            foreach (var element in Frame.AdditionalVerticalElements ?? new List<AdditionalVerticalElement>())
            {
                AdditionalElementsService.LayVerticalAgain(this, element);
            }

            foreach (var element in Frame.AdditionalHorizontalElements ?? new List<AdditionalHorizontalElement>())
            {
                if (element.CreateData != null)
                    AdditionalElementsService.LayHorizontalAgain(FrameHost, Frame, element);
                else if (element.CreatedSegment?.ProfileCurve?.GetAllBeams(doc, true).FirstOrDefault() is FamilyInstance beam)
                    AdditionalElementsService.CutStuds(FrameHost, Frame, beam);
            }

            Frame.PersistOn(FrameHost, Frame.LayerInfo.MainLayer);
            return true;
        }

        /// <summary>The unique ids of the elements and pieces of the members that the laying makes (its plates, studs, openings and noggings).</summary>
        private static IEnumerable<string> LaidBeams(TotalFrame frame)
        {
            var curves = frame.TopLeftProfileSegmentGroup.Segments.Select(x => x.ProfileCurve)
                .Concat(frame.BottomLeftProfileSegmentGroup.Segments.Select(x => x.ProfileCurve))
                .Concat(frame.SideSegments.Select(x => x.ProfileCurve))
                .Concat(frame.VerticalSegmentGroups.Take(1).SelectMany(x => x.Segments ?? new List<VerticalFrameSegment>()).Select(x => x.ProfileCurve))
                .Concat(frame.FrameOpenings.SelectMany(x => new[] { x.HeaderFrame?.ProfileCurve, x.SillFrame?.ProfileCurve }
                    .Concat(new[] { x.TopCrippleStudsManager, x.BottomCrippleStudsManager }.Where(m => m?.Studs != null).SelectMany(m => m.Studs).Select(m => m.ProfileCurve))))
                .Concat((frame.NoggingManagers?.Managers ?? new List<NoggingsManager>()).SelectMany(x => x.Noggings).Select(x => x.ProfileCurve));
            return curves.Where(x => x?.FramingBeamsMngr?.FramingBeams != null).SelectMany(x => x.FramingBeamsMngr.FramingBeams)
                .SelectMany(x => new[] { x.UID }.Concat(x.SplittedBeams ?? new List<string>())).Where(x => !string.IsNullOrEmpty(x));
        }

        /// <summary>The types of the frame's studs and plates (the common type where the studs or plates name none) and their symbols; null where the document lacks one.</summary>
        private (CommonTypeInfoBase Stud, CommonTypeInfoBase Plate, FamilySymbol StudSymbol, FamilySymbol PlateSymbol)? Types()
        {
            var config = Frame.DefaultFrameInfo;
            var layerWidth = FrameHostProfile.NeededLayer.Width;
            var studType = string.IsNullOrEmpty(config.DefaultVerticalStudsInfo.TypeName) ? config.DefaultCommonFramingSettings : (CommonTypeInfoBase)config.DefaultVerticalStudsInfo;
            var plateType = string.IsNullOrEmpty(config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo.TypeName)
                ? config.DefaultCommonFramingSettings
                : config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo;
            var studSymbol = FramingSymbolUtils.GetSymbol(FrameHost.Document, studType, layerWidth);
            var plateSymbol = FramingSymbolUtils.GetSymbol(FrameHost.Document, plateType, layerWidth);
            return studSymbol == null || plateSymbol == null ? null : (studType, plateType, studSymbol, plateSymbol);
        }

        /// <summary>Lays the frame's members by its settings, its nogging rows (their managers' settings) and what <see cref="_laid"/> keeps.</summary>
        private void Lay()
        {
            var doc = FrameHost.Document;
            var config = Frame.DefaultFrameInfo;
            var (studType, plateType, studSymbol, plateSymbol) = Types().Value;
            var layerWidth = FrameHostProfile.NeededLayer.Width;
            var level = doc.GetElement(FrameHost.DirectFrameHost.LevelId) as Level;
            var line = FrameHostProfile.BottomLine;
            var up = FrameHostProfile.Up;
            var start = line.GetEndPoint(0) + line.Direction.Multiply(Frame.GetSideOffset(FrameSide.Left));
            var length = line.Length - Frame.GetSideOffset(FrameSide.Left) - Frame.GetSideOffset(FrameSide.Right);
            var bottom = start + up.Multiply(Frame.GetBottomOffset(true));
            var top = start + up.Multiply(FrameHostProfile.Height - Frame.GetTopOffset(true));
            var laidBottom = _laid.BottomLeftProfileSegmentGroup.Segments.FirstOrDefault();
            var laidTop = _laid.TopLeftProfileSegmentGroup.Segments.FirstOrDefault();
            var bottomRow = CreatePlates(config.BottomPlateSettings, plateType, plateSymbol, level, bottom, up, length, laidBottom, false);
            var topRow = CreatePlates(config.TopPlateSettings, plateType, plateSymbol, level, top, up.Negate(), length, laidTop, true);
            Frame.BottomLeftProfileSegmentGroup.Segments = new List<BottomProfileSegment> { Segment<BottomProfileSegment>(bottomRow.Line, bottomRow.Plates, laidBottom?.UID) };
            Frame.TopLeftProfileSegmentGroup.Segments = new List<TopProfileSegment> { Segment<TopProfileSegment>(topRow.Line, topRow.Plates, laidTop?.UID) };

            var studBottom = bottom + up.Multiply(bottomRow.Height);
            var studHeight = (top - up.Multiply(topRow.Height) - studBottom).DotProduct(up);
            var half = studType.Width / 2;
            Frame.SideSegments = new List<EndFrameSegment>
            {
                Stud(End(_laid.SideSegments.ElementAtOrDefault(0)), studSymbol, level, studBottom, half, studHeight, 0, FrameSide.Left, _laid.SideSegments.ElementAtOrDefault(0)),
                Stud(End(_laid.SideSegments.ElementAtOrDefault(1)), studSymbol, level, studBottom, length - half, studHeight, 1, FrameSide.Right, _laid.SideSegments.ElementAtOrDefault(1))
            };
            var layout = Frame.CommonWallFrameInfo;
            var group = new VerticalFrameSegmentGroup(FrameSide.Left, 0) { DG = layout.Spacing };
            var laidStuds = _laid.VerticalSegmentGroups.FirstOrDefault()?.Segments ?? new List<VerticalFrameSegment>();
            var openings = FindOpenings(FrameHost, FrameHostProfile, start, length);
            var spacing = new List<double>();
            for (var at = layout.DGL1 > 0 ? layout.DGL1 : layout.Spacing; layout.Spacing > 0 && at < length - 2 * half; at += layout.Spacing)
            {
                spacing.Add(at);
            }

            var inOpening = spacing.Where(at => openings.Any(o => at + half > o.Left && at - half < o.Right)).ToList();
            var number = 1;
            var studsAt = spacing.Except(inOpening).Concat(openings.SelectMany(o => new[] { o.Left - half, o.Right + half })
                .Where(at => at > half && at < length - half)).OrderBy(at => at).ToList();
            foreach (var at in studsAt)
            {
                group.Segments.Add(Stud(new VerticalFrameSegment(), studSymbol, level, studBottom, at, studHeight, number, FrameSide.Left, laidStuds.ElementAtOrDefault(number - 1)));
                number++;
            }
            Frame.VerticalSegmentGroups = new List<VerticalFrameSegmentGroup> { group }.Concat(_laid.VerticalSegmentGroups.Skip(1)).ToList();

            var studBottomHeight = Frame.GetBottomOffset(true) + bottomRow.Height;
            var depth = plateType.Width;
            Frame.FrameOpenings = openings.Select(o =>
            {
                var laid = _laid.FrameOpenings.FirstOrDefault(x => x.OpeningInfo?.OpeningUID == o.Insert.UniqueId);
                var cripples = layout.ToolsSettings?.AutoAllignCripplesWithStuds == true || layout.Spacing <= 0
                    ? inOpening.Where(at => at > o.Left && at < o.Right).ToList()
                    : Enumerable.Range(1, (int)System.Math.Ceiling((o.Right - o.Left) / layout.Spacing) - 1).Select(k => o.Left + k * layout.Spacing).ToList();
                var opening = laid;
                if (opening == null)
                {
                    opening = new FrameOpening
                    {
                        OpeningInfo = new FrameOpeningInfo { OpeningUID = o.Insert.UniqueId, Width = o.Right - o.Left }
                    };
                    FrameDefaultUtilities.ApplySettingsToOpening(opening, FrameHost, Frame, config);
                }

                opening.OpeningInfo.Width = o.Right - o.Left;
                var settings = opening.OpeningSettings;
                opening.HeaderFrame = Across(o.Left, o.Right, start + up.Multiply(o.Top + depth / 2), Override(settings?.Header) ?? plateSymbol, level, laid?.HeaderFrame);
                opening.TopCrippleStudsManager = Cripples(cripples, start + up.Multiply(o.Top + depth), studBottomHeight + studHeight - o.Top - depth,
                    Override(settings?.TopCripple) ?? studSymbol, level, laid?.TopCrippleStudsManager);
                var sill = o.Bottom - depth > studBottomHeight;
                opening.SillFrame = sill ? Across(o.Left, o.Right, start + up.Multiply(o.Bottom - depth / 2), Override(settings?.Sill) ?? plateSymbol, level, laid?.SillFrame) : null;
                opening.BottomCrippleStudsManager = sill
                    ? Cripples(cripples, studBottom, o.Bottom - depth - studBottomHeight, Override(settings?.BottomCripple) ?? studSymbol, level, laid?.BottomCrippleStudsManager)
                    : null;
                return opening;
            }).ToList();
            Frame.NoggingManagers = new NoggingManagers
            {
                Managers = Frame.NoggingManagers.Managers.Select((row, m) => new NoggingsManager
                {
                    Settings = row.Settings,
                    Noggings = Noggings(row.Settings?.Settings ?? new NoggingInfo(), plateType, layerWidth, level, studBottom, studHeight, studBottomHeight, depth,
                        new[] { half }.Concat(studsAt).Concat(new[] { length - half }).ToList(), half, openings,
                        _laid.NoggingManagers?.Managers?.ElementAtOrDefault(m)?.Noggings ?? new List<HorizontalFrameSegment>())
                }).ToList()
            };
        }

        /// <summary>
        /// The noggings of a configured row where it inserts any: for each of its two arrays, <c>Number</c> lines at
        /// <c>Spacing</c> from <c>Offset</c> over the studs' bottom (from the bottom), under their top (from the top) or
        /// around their middle, each across the bays between the studs standing at <paramref name="studsAt"/>: one
        /// nogging a bay with short noggings, else one through the studs along each run of bays that no opening
        /// (with its header and sill) interrupts at that height. Of the row's type, the plates' where it names none.
        /// Each nogging keeps the splits of the one laid before in its place, and is laid split at them.
        /// </summary>
        private List<HorizontalFrameSegment> Noggings(NoggingInfo row, CommonTypeInfoBase plateType, double layerWidth, Level level, XYZ studBottom,
            double studHeight, double studBottomHeight, double depth, List<double> studsAt, double half,
            List<(Element Insert, double Left, double Right, double Bottom, double Top)> openings, List<HorizontalFrameSegment> laid)
        {
            var noggings = new List<HorizontalFrameSegment>();
            var symbol = row.InsertNoggings ? FramingSymbolUtils.GetSymbol(FrameHost.Document, string.IsNullOrEmpty(row.TypeName) ? plateType : row, layerWidth) : null;
            if (symbol == null)
            {
                return noggings;
            }

            var heights = new[] { row.Array1, row.Array2 }.Where(a => a != null && a.ArrayDirection != ArrayFromTopBottom.None)
                .SelectMany(a => Enumerable.Range(0, a.Number).Select(i => a.ArrayDirection.IsFromBottom() ? a.Offset + i * a.Spacing
                    : a.ArrayDirection.IsFromTop() ? studHeight - a.Offset - i * a.Spacing
                    : studHeight / 2 + a.Offset + (i - (a.Number - 1) / 2.0) * a.Spacing))
                .Where(h => h > 0 && h < studHeight).Distinct();
            var direction = FrameHostProfile.BottomLine.Direction;
            foreach (var h in heights)
            {
                var at = studBottom + FrameHostProfile.Up.Multiply(h);
                double? from = null;
                for (var i = 0; i + 1 < studsAt.Count; i++)
                {
                    var middle = (studsAt[i] + studsAt[i + 1]) / 2;
                    var open = !openings.Any(o => middle > o.Left && middle < o.Right && studBottomHeight + h > o.Bottom - depth && studBottomHeight + h < o.Top + depth);
                    from ??= open ? studsAt[i] + half : null;
                    if (from == null || (open && !row.UseShortNoggings && i + 2 < studsAt.Count))
                    {
                        continue;
                    }

                    var to = open ? studsAt[i + 1] - half : studsAt[i] - half;
                    if (to > from)
                    {
                        var line = Line.CreateBound(at + direction.Multiply(from.Value), at + direction.Multiply(to));
                        var before = laid.ElementAtOrDefault(noggings.Count);
                        var cuts = before?.Splits?.Splits?.Where(x => x.GetSettingInt(SettingsConstants.NoggingNumber) == 0).Select(Cut) ?? Enumerable.Empty<(XYZ, double)>();
                        var nogging = Segment<HorizontalFrameSegment>(line, new List<FramingBeam> { Place(line, symbol, level, before?.ProfileCurve?.FramingBeamsMngr.FramingBeams.FirstOrDefault(), cuts) }, before?.UID);
                        nogging.Splits = before?.Splits ?? nogging.Splits;
                        noggings.Add(nogging);
                    }
                    from = null;
                }
            }

            return noggings;
        }

        /// <summary>
        /// The row of plates that the settings' block places (one plate where it places none), stacked from the line
        /// from <paramref name="start"/> along the layer, <paramref name="length"/> long, towards <paramref name="inward"/>;
        /// each plate laid split at the frame's splits of its row (top or bottom) and number (at all of the row's without one).
        /// </summary>
        private (Line Line, List<FramingBeam> Plates, double Height) CreatePlates(PlateSettings settings, CommonTypeInfoBase plateType,
            FamilySymbol symbol, Level level, XYZ start, XYZ inward, double length, ProfileSegment laid, bool top)
        {
            var count = settings?.Block?.Definition?.Items?.Where(x => x.JoinItemDefinition != null).Sum(x => x.JoinItemDefinition.Count) ?? 0;
            var height = PlateFrameExtensionUtils.GetPlateHeight(settings);
            if (count == 0 || height <= 0)
            {
                count = 1;
                height = plateType.Width;
            }

            var along = FrameHostProfile.BottomLine.Direction.Multiply(length);
            var plates = new List<FramingBeam>();
            for (var i = 0; i < count; i++)
            {
                var p = start + inward.Multiply((i + 0.5) * height / count);
                var cuts = (Frame.SplitsOfFrame?.Splits ?? new List<SegmentSplitInfo>())
                    .Where(x => x.GetSettingBool(top ? SettingsConstants.SplitTop : SettingsConstants.SplitBottom)
                                && (!x.GetSetting(SettingsConstants.PlateNumber, out int number) || number == plates.Count))
                    .Select(Cut);
                plates.Add(Place(Line.CreateBound(p, p + along), symbol, level, laid?.ProfileCurve?.FramingBeamsMngr.FramingBeams.ElementAtOrDefault(i), cuts));
            }

            return (Line.CreateBound(start, start + along), plates, height);
        }

        /// <summary>
        /// The doors and windows that the host holds and whose boxes reach into the frame's span: where each
        /// lies along the profile from <paramref name="start"/> and how high over it.
        /// </summary>
        internal static List<(Element Insert, double Left, double Right, double Bottom, double Top)> FindOpenings(FramingHost host, HostObjectProfileInLayer profile,
            XYZ start, double length)
        {
            double Along(BoundingBoxXYZ box, XYZ direction, bool far) =>
                new[] { (direction.X, box.Min.X, box.Max.X), (direction.Y, box.Min.Y, box.Max.Y), (direction.Z, box.Min.Z, box.Max.Z) }
                    .Sum(x => x.Item1 * ((x.Item1 > 0) == far ? x.Item3 : x.Item2)) - start.DotProduct(direction);

            return HostUtils.GetInserts(host.DirectFrameHost)
                .Where(x => x is FamilyInstance && (x.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows || x.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors))
                .Select(x => (Insert: x, Box: x.get_BoundingBox(null))).Where(x => x.Box != null)
                .Select(x => (x.Insert, Along(x.Box, profile.BottomLine.Direction, false), Along(x.Box, profile.BottomLine.Direction, true),
                    Along(x.Box, profile.Up, false), Along(x.Box, profile.Up, true)))
                .Where(x => x.Item3 > 0 && x.Item2 < length).ToList();
        }

        /// <summary>The type that a connection of an opening's settings gives its members (its override type); null where it names none the document holds.</summary>
        private FamilySymbol Override(CustomConnectionBase connection) =>
            string.IsNullOrEmpty(connection?.OverrideTypeUID) ? null : FrameHost.Document.GetElement(connection.OverrideTypeUID) as FamilySymbol;

        /// <summary>A header or sill: a beam of the type across the opening from left to right, its line through <paramref name="at"/>'s height.</summary>
        private HeaderFrame Across(double left, double right, XYZ at, FamilySymbol symbol, Level level, HeaderFrame laid)
        {
            var direction = FrameHostProfile.BottomLine.Direction;
            var line = Line.CreateBound(at + direction.Multiply(left), at + direction.Multiply(right));
            var across = new HeaderFrame { ProfileCurve = new ProfileCurve(line) };
            across.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(Place(line, symbol, level, laid?.ProfileCurve?.FramingBeamsMngr.FramingBeams.FirstOrDefault()));
            return across;
        }

        private CrippleStudManager Cripples(IEnumerable<double> positions, XYZ bottom, double height, FamilySymbol symbol, Level level, CrippleStudManager laid)
        {
            var manager = new CrippleStudManager();
            var number = 1;
            foreach (var at in height > 0 ? positions : Enumerable.Empty<double>())
            {
                manager.Studs.Add(Stud(new VerticalFrameSegment(), symbol, level, bottom, at, height, number, FrameSide.Left, laid?.Studs?.ElementAtOrDefault(number - 1)));
                number++;
            }
            return manager;
        }

        /// <summary>A stud at <paramref name="at"/> along the frame, moved and split as <paramref name="laid"/> (the stud laid before in its place) keeps, or left out where it keeps it deleted.</summary>
        private T Stud<T>(T stud, FamilySymbol symbol, Level level, XYZ bottom, double at, double height, int number, FrameSide side, VerticalFrameSegment laid) where T : VerticalFrameSegment
        {
            var p = bottom + FrameHostProfile.BottomLine.Direction.Multiply(at);
            var curve = Line.CreateBound(p, p + FrameHostProfile.Up.Multiply(height));
            var fb = laid?.ProfileCurve?.FramingBeamsMngr.FramingBeams.FirstOrDefault();
            var cuts = fb == null ? Enumerable.Empty<(XYZ, double)>()
                : (Frame.SplitsOfFrame?.StudSplits?.Splits ?? new List<SegmentSplitInfo>()).Where(x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid) && fb.Holds(uid)).Select(Cut);
            stud.ProfileCurve = new ProfileCurve(curve);
            stud.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(Place(curve, symbol, level, fb, cuts));
            stud.Number = number;
            stud.Side = side;
            stud.UID = laid?.UID ?? System.Guid.NewGuid().ToString();
            return stud;
        }

        /// <summary>
        /// An end of the frame to lay: the join, end type, rotation and connection stored on the end laid before in its
        /// place where it has a connection, else the end type and connection that the configuration gives for its join.
        /// </summary>
        private EndFrameSegment End(EndFrameSegment laid)
        {
            if (laid?.ConnectionConfig != null)
                return new EndFrameSegment { JoinType = laid.JoinType, EndType = laid.EndType, Rotate180 = laid.Rotate180, ConnectionConfig = laid.ConnectionConfig };
            var end = new EndFrameSegment { JoinType = laid?.JoinType ?? default };
            end.EndType = Frame.DefaultFrameInfo.DefaultWallFrame.GetFrameEndType(end.JoinType);
            end.InitConnectionConfig(Frame.DefaultFrameInfo.DefaultWallFrame, end.GetConnectedWall(FrameHost.DirectFrameHost as Wall));
            return end;
        }

        private T Segment<T>(Line line, List<FramingBeam> beams, string uid) where T : ProfileSegment, new()
        {
            var segment = new T { UID = uid ?? System.Guid.NewGuid().ToString(), ProfileCurve = new ProfileCurve(line) };
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.AddRange(beams);
            return segment;
        }

        /// <summary>
        /// Where a split cuts a member, and the gap it leaves: its plane's origin (while the split is fresh), the point
        /// stored with it, or the stud it was made at; its stud gap, where it has one.
        /// </summary>
        private (XYZ Point, double Gap) Cut(SegmentSplitInfo split)
        {
            var point = split.SplitPlane?.FramePlane?.Origin;
            if (point == null && (split.GetSetting(SettingsConstants.SplitPoint, out GarveDex.Revit.Extentions.Serialization.XYZ at)
                                  || split.GetSetting(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint, out at)))
                point = at.GetXYZ();
            if (point == null && split.GetSetting(SettingsConstants.SplitingStudUID, out string studUid)
                && (FrameHost.Document.GetElement(studUid ?? "")?.Location as LocationCurve)?.Curve is Curve stud)
                point = stud.GetEndPoint(0);
            return (point, split.GetSetting(SettingsConstants.SplitStudGap, out double gap) ? gap : 0);
        }

        /// <summary>
        /// A framing element of the frame along the line, marked as the frame's: the element of <paramref name="laid"/>
        /// (the member laid before in its place) where the document holds it, moved there and given the type, else a
        /// new instance of the type; moved by the move kept on <paramref name="laid"/>, and laid as pieces where
        /// <paramref name="cuts"/> cut the line (half the gap off each side of a cut), the pieces of before taken over
        /// in order and those left over deleted. A member kept as deleted stays deleted.
        /// </summary>
        internal FramingBeam Place(Line line, FamilySymbol symbol, Level level, FramingBeam laid = null, IEnumerable<(XYZ Point, double Gap)> cuts = null)
        {
            var doc = FrameHost.Document;
            if (DeleteStudService.DeleteStudIfHasDeleteSetting(laid, doc, null, true))
            {
                return laid;
            }

            line = MoveStudService.MoveStudLineIfHasSettings(line, laid, FrameHost.Fv.LeftToRight);
            var (from, direction) = (line.GetEndPoint(0), line.Direction);
            var ends = new List<(double From, double To)> { (0, line.Length) };
            foreach (var (at, gap) in (cuts ?? Enumerable.Empty<(XYZ Point, double Gap)>()).Where(x => x.Point != null)
                         .Select(x => ((x.Point - from).DotProduct(direction), x.Gap)).OrderBy(x => x.Item1))
            {
                var last = ends[ends.Count - 1];
                if (at - gap / 2 > last.From && at + gap / 2 < last.To)
                {
                    ends[ends.Count - 1] = (last.From, at - gap / 2);
                    ends.Add((at + gap / 2, last.To));
                }
            }

            var before = laid?.GetBeamAndSplittedBeams(doc, true).OfType<FamilyInstance>().ToList() ?? new List<FamilyInstance>();
            var pieces = ends.Select((x, i) =>
            {
                var piece = Line.CreateBound(from + direction.Multiply(x.From), from + direction.Multiply(x.To));
                if (i < before.Count && before[i].Location is LocationCurve location)
                {
                    location.Curve = piece;
                    if (before[i].GetTypeId() != symbol.Id)
                        before[i].ChangeTypeId(symbol.Id);
                    return before[i];
                }

                var instance = doc.Create.NewFamilyInstance(piece, symbol, level, StructuralType.Beam);
                StudInfo.PersistOn(instance, FrameHost.UniqueId, Frame.LayerInfo.Number.ToString());
                return instance;
            }).ToList();
            foreach (var left in before.Skip(pieces.Count))
            {
                doc.Delete(left.Id);
            }

            var fb = laid ?? new FramingBeam();
            fb.UID = pieces[0].UniqueId;
            fb.SplittedBeams = pieces.Skip(1).Select(x => x.UniqueId).ToList();
            return fb;
        }

        /// <summary>The frame's plane: the host's face plane through the start of its location line.</summary>
        public FrameDatumPlane DatumPlane => new FrameDatumPlane(FrameHost,
            PlaneUtils.NewPlane(FrameHost.Fv.Normal, (FrameHost.DirectFrameHost?.Location as LocationCurve)?.Curve?.GetEndPoint(0) ?? XYZ.Zero));
    }
}
