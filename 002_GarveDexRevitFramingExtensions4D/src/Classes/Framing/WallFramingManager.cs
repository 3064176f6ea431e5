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
        public HostObjectProfileInLayer FrameHostProfile { get; }

        /// <summary>
        /// Frames the layer between its side offsets: a bottom and a top row of plates along the layer, a stud at
        /// each end, and studs between them from the start at the frame's spacing (the first at its left offset,
        /// DGL1, where it has one), all family instances of the configured types. A door or window of the host keeps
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
            var doc = FrameHost.Document;
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
            var config = Frame.DefaultFrameInfo;
            var studs = config.DefaultVerticalStudsInfo;
            var layerWidth = FrameHostProfile.NeededLayer.Width;
            var studType = string.IsNullOrEmpty(studs.TypeName) ? config.DefaultCommonFramingSettings : (CommonTypeInfoBase)studs;
            var plateType = string.IsNullOrEmpty(config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo.TypeName)
                ? config.DefaultCommonFramingSettings
                : config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo;
            var studSymbol = FramingSymbolUtils.GetSymbol(doc, studType, layerWidth);
            var plateSymbol = FramingSymbolUtils.GetSymbol(doc, plateType, layerWidth);
            if (studSymbol == null || plateSymbol == null)
            {
                return;
            }

            var layer = TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(FrameHost.DirectFrameHost)).AddUpdate(FrameHostProfile.NeededLayer);
            Frame.LayerInfo = new TotalFrameLayerInfo(layer);
            var level = doc.GetElement(FrameHost.DirectFrameHost.LevelId) as Level;
            var line = FrameHostProfile.BottomLine;
            var up = FrameHostProfile.Up;
            var start = line.GetEndPoint(0) + line.Direction.Multiply(Frame.GetSideOffset(FrameSide.Left));
            var length = line.Length - Frame.GetSideOffset(FrameSide.Left) - Frame.GetSideOffset(FrameSide.Right);
            var bottom = start + up.Multiply(Frame.GetBottomOffset(true));
            var top = start + up.Multiply(FrameHostProfile.Height - Frame.GetTopOffset(true));
            var bottomRow = CreatePlates(config.BottomPlateSettings, plateType, plateSymbol, level, bottom, up, length);
            var topRow = CreatePlates(config.TopPlateSettings, plateType, plateSymbol, level, top, up.Negate(), length);
            Frame.BottomLeftProfileSegmentGroup.Segments = new List<BottomProfileSegment> { Segment<BottomProfileSegment>(bottomRow.Line, bottomRow.Plates) };
            Frame.TopLeftProfileSegmentGroup.Segments = new List<TopProfileSegment> { Segment<TopProfileSegment>(topRow.Line, topRow.Plates) };

            var studBottom = bottom + up.Multiply(bottomRow.Height);
            var studHeight = (top - up.Multiply(topRow.Height) - studBottom).DotProduct(up);
            var half = studType.Width / 2;
            Frame.SideSegments = new List<EndFrameSegment>
            {
                Stud(new EndFrameSegment(), studSymbol, level, studBottom, half, studHeight, 0, FrameSide.Left),
                Stud(new EndFrameSegment(), studSymbol, level, studBottom, length - half, studHeight, 1, FrameSide.Right)
            };
            var layout = Frame.CommonWallFrameInfo;
            var group = new VerticalFrameSegmentGroup(FrameSide.Left, 0) { DG = layout.Spacing };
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
                group.Segments.Add(Stud(new VerticalFrameSegment(), studSymbol, level, studBottom, at, studHeight, number++, FrameSide.Left));
            }
            Frame.VerticalSegmentGroups = new List<VerticalFrameSegmentGroup> { group };

            var studBottomHeight = Frame.GetBottomOffset(true) + bottomRow.Height;
            var depth = plateType.Width;
            Frame.FrameOpenings = openings.Select(o =>
            {
                var cripples = layout.ToolsSettings?.AutoAllignCripplesWithStuds == true || layout.Spacing <= 0
                    ? inOpening.Where(at => at > o.Left && at < o.Right).ToList()
                    : Enumerable.Range(1, (int)System.Math.Ceiling((o.Right - o.Left) / layout.Spacing) - 1).Select(k => o.Left + k * layout.Spacing).ToList();
                var opening = new FrameOpening
                {
                    OpeningInfo = new FrameOpeningInfo { OpeningUID = o.Insert.UniqueId, Width = o.Right - o.Left },
                    HeaderFrame = Across(o.Left, o.Right, start + up.Multiply(o.Top + depth / 2), plateSymbol, level),
                    TopCrippleStudsManager = Cripples(cripples, start + up.Multiply(o.Top + depth), studBottomHeight + studHeight - o.Top - depth, studSymbol, level),
                    OpeningSettings = new FrameInfoOpeningConfig
                    {
                        ConfigurationName = layout.InitialConfigurationName, CT = config.DefaultCommonFramingSettings.ConfigType,
                        OpeningType = o.Insert.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors ? WallOpeningType.Door : WallOpeningType.Window
                    }
                };
                FrameDefaultUtilities.ApplySettingsToOpening(opening, FrameHost, Frame, config);
                if (o.Bottom - depth > studBottomHeight)
                {
                    opening.SillFrame = Across(o.Left, o.Right, start + up.Multiply(o.Bottom - depth / 2), plateSymbol, level);
                    opening.BottomCrippleStudsManager = Cripples(cripples, studBottom, o.Bottom - depth - studBottomHeight, studSymbol, level);
                }
                return opening;
            }).ToList();
            Frame.NoggingManagers = new NoggingManagers
            {
                Managers = config.NoggingsConfiguration.Noggings.Select(row => new NoggingsManager
                {
                    Settings = new NoggingSettings { Settings = row },
                    Noggings = Noggings(row, plateType, layerWidth, level, studBottom, studHeight, studBottomHeight, depth,
                        new[] { half }.Concat(studsAt).Concat(new[] { length - half }).ToList(), half, openings)
                }).ToList()
            };

            Frame.PersistOn(FrameHost, layer);
        }

        /// <summary>
        /// The noggings of a configured row where it inserts any: for each of its two arrays, <c>Number</c> lines at
        /// <c>Spacing</c> from <c>Offset</c> over the studs' bottom (from the bottom), under their top (from the top) or
        /// around their middle, each across the bays between the studs standing at <paramref name="studsAt"/>: one
        /// nogging a bay with short noggings, else one through the studs along each run of bays that no opening
        /// (with its header and sill) interrupts at that height. Of the row's type, the plates' where it names none.
        /// </summary>
        private List<HorizontalFrameSegment> Noggings(NoggingInfo row, CommonTypeInfoBase plateType, double layerWidth, Level level, XYZ studBottom,
            double studHeight, double studBottomHeight, double depth, List<double> studsAt, double half,
            List<(Element Insert, double Left, double Right, double Bottom, double Top)> openings)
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
                        noggings.Add(Segment<HorizontalFrameSegment>(line, new List<FamilyInstance> { Place(line, symbol, level) }));
                    }
                    from = null;
                }
            }

            return noggings;
        }

        /// <summary>
        /// The row of plates that the settings' block places (one plate where it places none), stacked from the line
        /// from <paramref name="start"/> along the layer, <paramref name="length"/> long, towards <paramref name="inward"/>.
        /// </summary>
        private (Line Line, List<FamilyInstance> Plates, double Height) CreatePlates(PlateSettings settings, CommonTypeInfoBase plateType,
            FamilySymbol symbol, Level level, XYZ start, XYZ inward, double length)
        {
            var count = settings?.Block?.Definition?.Items?.Where(x => x.JoinItemDefinition != null).Sum(x => x.JoinItemDefinition.Count) ?? 0;
            var height = PlateFrameExtensionUtils.GetPlateHeight(settings);
            if (count == 0 || height <= 0)
            {
                count = 1;
                height = plateType.Width;
            }

            var along = FrameHostProfile.BottomLine.Direction.Multiply(length);
            var plates = new List<FamilyInstance>();
            for (var i = 0; i < count; i++)
            {
                var p = start + inward.Multiply((i + 0.5) * height / count);
                plates.Add(Place(Line.CreateBound(p, p + along), symbol, level));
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

        /// <summary>A header or sill: a beam of the type across the opening from left to right, its line through <paramref name="at"/>'s height.</summary>
        private HeaderFrame Across(double left, double right, XYZ at, FamilySymbol symbol, Level level)
        {
            var direction = FrameHostProfile.BottomLine.Direction;
            var line = Line.CreateBound(at + direction.Multiply(left), at + direction.Multiply(right));
            var across = new HeaderFrame { ProfileCurve = new ProfileCurve(line) };
            across.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(Place(line, symbol, level), null));
            return across;
        }

        private CrippleStudManager Cripples(IEnumerable<double> positions, XYZ bottom, double height, FamilySymbol symbol, Level level)
        {
            var manager = new CrippleStudManager();
            var number = 1;
            foreach (var at in height > 0 ? positions : Enumerable.Empty<double>())
            {
                manager.Studs.Add(Stud(new VerticalFrameSegment(), symbol, level, bottom, at, height, number++, FrameSide.Left));
            }
            return manager;
        }

        private T Stud<T>(T stud, FamilySymbol symbol, Level level, XYZ bottom, double at, double height, int number, FrameSide side) where T : VerticalFrameSegment
        {
            var p = bottom + FrameHostProfile.BottomLine.Direction.Multiply(at);
            var curve = Line.CreateBound(p, p + FrameHostProfile.Up.Multiply(height));
            stud.ProfileCurve = new ProfileCurve(curve);
            stud.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(Place(curve, symbol, level), null));
            stud.Number = number;
            stud.Side = side;
            stud.UID = System.Guid.NewGuid().ToString();
            return stud;
        }

        private T Segment<T>(Line line, List<FamilyInstance> plates) where T : ProfileSegment, new()
        {
            var segment = new T { UID = System.Guid.NewGuid().ToString(), ProfileCurve = new ProfileCurve(line) };
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.AddRange(plates.Select(x => new FramingBeam(x, null)));
            return segment;
        }

        /// <summary>A framing element of the frame: an instance of the type along the line, marked as the frame's.</summary>
        private FamilyInstance Place(Line line, FamilySymbol symbol, Level level)
        {
            var instance = FrameHost.Document.Create.NewFamilyInstance(line, symbol, level, StructuralType.Beam);
            StudInfo.PersistOn(instance, FrameHost.UniqueId, Frame.LayerInfo.Number.ToString());
            return instance;
        }

        /// <summary>The frame's plane: the host's face plane through the start of its location line.</summary>
        public FrameDatumPlane DatumPlane => new FrameDatumPlane(FrameHost,
            PlaneUtils.NewPlane(FrameHost.Fv.Normal, (FrameHost.DirectFrameHost?.Location as LocationCurve)?.Curve?.GetEndPoint(0) ?? XYZ.Zero));
    }
}
