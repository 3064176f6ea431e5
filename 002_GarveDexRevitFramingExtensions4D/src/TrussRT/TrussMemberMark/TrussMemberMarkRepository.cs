/*
 * Loads truss member mark configurations from a folder under the application data folder through
 * the generic repository. When nothing is found, it writes a built-in default there and reloads.
 * GetRepository is the entry point: it builds the repository, calls Init, and only then calls
 * CheckIfAnyAvailable, so the default is written only when Configurations is still empty after
 * Init. GetPathToConfigs is also used by the configuration's Persist method, so reading and
 * writing go through the same folder. Configurations read from files pass through the read hook
 * unchanged.
 */
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GarveDex.Repository.Common;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark {
    public class TrussMemberMarkRepository : GenericRepository<TrussMemberMarkConfiguration> {
        /// <summary>
        /// Private, so instances come only from GetRepository, which runs Init and the default
        /// check; the false flag is passed to the base unchanged.
        /// </summary>
        private TrussMemberMarkRepository() : base(false) { }
        /// <summary>
        /// With no configurations loaded, it persists the default under its own name and reloads so
        /// the in-memory list contains it. If any configuration exists, nothing is written.
        /// </summary>
        void CheckIfAnyAvailable() {
            if (!Configurations.Any()) {
                ConstructDefault().Persist();
                ReLoad();
            }
        }
        /// <summary>
        /// Each call builds the predefined configuration with a fresh GUID. The roof and floor
        /// groups each list four members on the Truss framing layer: bottom and top chords of type
        /// Chord marked CH, and vertical and diagonal webs of type Web marked W. The two groups
        /// differ only in Framing, Roof versus Floor.
        /// </summary>
        TrussMemberMarkConfiguration ConstructDefault() {
            var defaultConfig = new TrussMemberMarkConfiguration() {
                ConfigurationName = "Default Configuration",
                GUID = Guid.NewGuid().ToString(),
                IsPedefinedConfig = true,
                RoofMemberMarks = new TrussMemberMarkGroup() {
                    MemberMarkParameters = new List<TrussMarkParametersWithFramingLayer> {
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.BottomChord,
                            FramingMember         = "Chord",
                            FramingMemberDescription = "Bottom Chord",
                            FramingMemberType     = "Chord",
                            FramingMemberMark     = "CH",
                            FramingLayer          = "Truss",
                            Framing               = "Roof",
                        },
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.TopChord,
                            FramingMember         = "Chord",
                            FramingMemberDescription = "Top Chord",
                            FramingMemberType     = "Chord",
                            FramingMemberMark     = "CH",
                            FramingLayer          = "Truss",
                            Framing               = "Roof",
                        },
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.VerticalWeb,
                            FramingMember         = "Web",
                            FramingMemberDescription = "Vertical Web",
                            FramingMemberType     = "Web",
                            FramingMemberMark     = "W",
                            FramingLayer          = "Truss",
                            Framing               = "Roof",
                        },
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.DiagonalWeb,
                            FramingMember         = "Web",
                            FramingMemberDescription = "Diagonal Web",
                            FramingMemberType     = "Web",
                            FramingMemberMark     = "W",
                            FramingLayer          = "Truss",
                            Framing               = "Roof",
                        },
                    } // End of MemberMarkParameters
                }, // End of RoofMemberMarks
                FloorMemberMarks = new TrussMemberMarkGroup() {
                    MemberMarkParameters = new List<TrussMarkParametersWithFramingLayer> {
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.BottomChord,
                            FramingMember         = "Chord",
                            FramingMemberDescription = "Bottom Chord",
                            FramingMemberType     = "Chord",
                            FramingMemberMark     = "CH",
                            FramingLayer          = "Truss",
                            Framing               = "Floor",
                        },
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.TopChord,
                            FramingMember         = "Chord",
                            FramingMemberDescription = "Top Chord",
                            FramingMemberType     = "Chord",
                            FramingMemberMark     = "CH",
                            FramingLayer          = "Truss",
                            Framing               = "Floor",
                        },
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.VerticalWeb,
                            FramingMember         = "Web",
                            FramingMemberDescription = "Vertical Web",
                            FramingMemberType     = "Web",
                            FramingMemberMark     = "W",
                            FramingLayer          = "Truss",
                            Framing               = "Floor",
                        },
                        new TrussMarkParametersWithFramingLayer() {
                            TrussMember           = TrussMemberType.DiagonalWeb,
                            FramingMember         = "Web",
                            FramingMemberDescription = "Diagonal Web",
                            FramingMemberType     = "Web",
                            FramingMemberMark     = "W",
                            FramingLayer          = "Truss",
                            Framing               = "Floor",
                        },
                    } // End of MemberMarkParameters
                } // End of FloorMemberMarks
            };

            return defaultConfig;
        }
        /// <summary>
        /// Order matters: CheckIfAnyAvailable reads Configurations, so it runs only after Init.
        /// Each call creates a separate repository instance.
        /// </summary>
        public static TrussMemberMarkRepository GetRepository() {
            var repo = new TrussMemberMarkRepository();
            repo.Init();
            repo.CheckIfAnyAvailable();
            return repo;
        }

        /// <summary>
        /// Identity hook: configurations read from files are returned as read, with no filtering or
        /// conversion.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<TrussMemberMarkConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<TrussMemberMarkConfiguration>> configs) {
            return configs;
        }
        /// <summary>
        /// Points the base repository at the same folder that Persist writes to.
        /// </summary>
        public override string GetPath() {
            return GetPathToConfigs();
        }

        /// <summary>
        /// Builds the folder under the application data and tool folder and inserts a Truss
        /// subfolder when IsWoodFramingClt is true. For a root R this gives R\Truss\Truss Member
        /// Mark Configurations or R\Truss Member Mark Configurations.
        /// </summary>
        public static string GetPathToConfigs() {
            var appDataAndToolFolder = ApplicationData.GetApplicationDataAndToolFolder();
            if (ConfigAppDomain.IsWoodFramingClt()) {
                appDataAndToolFolder = Path.Combine(appDataAndToolFolder, "Truss");
            }
            var ret                  = Path.Combine(appDataAndToolFolder, "Truss Member Mark Configurations");
            // Creation failures are swallowed, so the path is returned even if the folder could
            // not be made. Persist then tries Directory.CreateDirectory again, without a catch.
            try {
                if (!Directory.Exists(ret)) {
                    Directory.CreateDirectory(ret);
                }
            } catch { }
            return ret;
        }
    }
}
