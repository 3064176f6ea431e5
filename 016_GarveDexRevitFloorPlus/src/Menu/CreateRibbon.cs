/*
 * Builds the ribbon entries of a framing add-in as menu item trees: split buttons, stacks of
 * buttons and pulldown lists, each holding push items for command types. Every public method
 * returns one finished IMenuItem from the single Menu factory made in the constructor. Which
 * commands appear, and in what order, depends on the static flags CreateMenu.IsConcrete,
 * CreateMenu.IsSteel and FramingExtensions4D.GLOBAL_STATE.IsRalvolixTool. These flags are read
 * each time a method runs, so they must be set before the ribbon is built. When the same command
 * type appears twice in one list, the second entry passes an extra name string.
 */
using GarveDex.Revit.MenuBuilder.Ribbon;
using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FloorPlus.Menu;

/// <summary>
/// Holds no state beyond the builder and its Menu factory, so the public methods can be called in
/// any order and each returns a new item tree.
/// </summary>
public class CreateRibbon
{
    /// <summary>
    /// Kept only so the constructor can hand it to the Menu factory; no method reads it afterwards.
    /// </summary>
    private MenuBuilder.Ribbon.MenuBuilder _menuBuilder;
    /// <summary>
    /// The one factory behind every push item, separator, split, stack and pulldown made here; all
    /// methods share it.
    /// </summary>
    private MenuBuilder.Ribbon.Menu menu;
    public CreateRibbon(MenuBuilder.Ribbon.MenuBuilder menuBuilder)
    {
        // The builder is stored before the Menu is made because the Menu constructor takes it.
        _menuBuilder = menuBuilder;
        menu = new MenuBuilder.Ribbon.Menu(_menuBuilder);
    }

    /// <summary>
    /// Builds the "Frame Wall" split button from a list assembled in steps, with IsConcrete checked
    /// at each step. When IsConcrete is false there are 14 entries: wall ends, host numbering,
    /// separator, framing configuration, a second wall ends, separator, secondary frame, nailer
    /// layers, siding layers, additional layers, all layers, separator, assemblies, mirror group.
    /// When it is true there are 9: siding layers, separator, configuration, separator, a second
    /// siding layers, all layers, separator, assemblies, mirror group.
    /// </summary>
    public IMenuItem CreateFrameWallMenuItem()
    {
        List<IMenuItem> items = [];
        // In the concrete case cFrameSidingLayers takes the first slot, and its second entry
        // further down passes "uniqueNameFlooring".
        if (!CreateMenu.IsConcrete)
        {
            items.Add(menu.CreatePushItem<Commands.cFrameWallEnds>());
            items.Add(menu.CreatePushItem<Commands.Workshop.cFrameHostNumbering>());
        }
        else
        {
            items.Add(menu.CreatePushItem<Commands.cFrameSidingLayers>());
        }

        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<Commands.cFramingConfiguration>());
        if (!CreateMenu.IsConcrete)
        {
            // This second cFrameWallEnds entry passes a name string, as every repeated command
            // type in a list here does.
            items.Add(menu.CreatePushItem<Commands.cFrameWallEnds>("uniqueName"));
        }
        items.Add(menu.CreateSeparator());
        if (!CreateMenu.IsConcrete)
        {
            items.Add(menu.CreatePushItem<Commands.cAddSecondaryFrame>());
            items.Add(menu.CreatePushItem<Commands.cFrameNailerLayers>());
        }
        // This repeats the IsConcrete test used just above rather than merging the two blocks,
        // because both branches add a siding entry at this point.
        if (!CreateMenu.IsConcrete)
        {
            items.Add(menu.CreatePushItem<Commands.cFrameSidingLayers>());
        }
        else
        {
            items.Add(menu.CreatePushItem<Commands.cFrameSidingLayers>("uniqueNameFlooring"));
        }
        if (!CreateMenu.IsConcrete)
        {
            items.Add(menu.CreatePushItem<Commands.Frame.cFrameAllAditionalLayers>());
        }
        // Added in both cases, so the frame-all-layers command is always offered.
        items.Add(menu.CreatePushItem<Commands.Frame.cFrameAllLayers>());
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<Commands.cShowAssemblies>());
        items.Add(menu.CreatePushItem<Commands.cShowMirrorGroupMenu>());

        return menu.CreateSplitMenuItem(new SplitMenuItem()
        {
            Name = "FrameWallEnds",
            Title = "Frame Wall",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }

    /// <summary>
    /// Copies localized tooltip texts onto a command. The resource key is extended with "Tooltip"
    /// for the short text and "TooltipLong" for the long description. For example, the key
    /// "cSplitParts" reads "cSplitPartsTooltip" and "cSplitPartsTooltipLong". Each text is assigned
    /// only when it is not null, not blank and does not start with "$". Otherwise the command keeps
    /// whatever ToolTip or LongDescription it already had.
    /// </summary>
    private void SetTooltipData(MenuBuilder.Command command,string commandResourceKey)
    {
        string shortTooltip = Menu.CreateMenu.GetLocalizedString(commandResourceKey + "Tooltip");
        string longTooltip = Menu.CreateMenu.GetLocalizedString(commandResourceKey + "TooltipLong");
        if (!string.IsNullOrWhiteSpace(shortTooltip) && shortTooltip.StartsWith("$") == false)
        {
            command.ToolTip = shortTooltip;
        }
        if(!string.IsNullOrWhiteSpace(longTooltip) && longTooltip.StartsWith("$")==false)
        {
            command.LongDescription = longTooltip;
        }
    }

    /// <summary>
    /// Wraps the single floating-menu command in a stack so it shows with its large image and
    /// without a title.
    /// </summary>
    public IMenuItem CreateAddModifyElementsMenuItem()
    {
        return menu.CreateStackMenuItem(new StackMenuItem()
        {
            Name = "cAdd",
            Title = "cAdd",
            Items = [
                menu.CreatePushItem<Commands.cShowAdditionalElementsFloatingMenuRibbon>()
            ],
            UseMenuItemLargeImage = true,
            ShowMenuItemTitle = false,
        });
    }

    /// <summary>
    /// Stack of two buttons, modify frame and edit elements, shown with large images and no titles.
    /// </summary>
    public IMenuItem CreateModifyFrameEditElementsMenuItem()
    {
        return menu.CreateStackMenuItem(new StackMenuItem()
        {
            Name = "CreateModifyFrame",
            Items = [
                menu.CreatePushItem<Commands.Modify.cModifyFrame>(),
                menu.CreatePushItem<Commands.cEditElements>()
            ],
            UseMenuItemLargeImage = true,
            ShowMenuItemTitle = false,
        });
    }
    /// <summary>
    /// Stack with one entry that opens the select-elements floating menu, shown the same way as the
    /// other single-button stacks.
    /// </summary>
    public IMenuItem CreateSelectElementsMenuItem()
    {
        return menu.CreateStackMenuItem(new StackMenuItem()
        {
            Name = "alignTrimExtendAndSelectElements",
            Items = [
                menu.CreatePushItem<Commands.cShowSelectElementsFloatingMenu>()
            ],
            UseMenuItemLargeImage = true,
            ShowMenuItemTitle = false,
        });
    }
    /// <summary>
    /// Stack of update, delete and a "cModify" pulldown. The pulldown groups multi-edit,
    /// reset-to-default and save-as-configuration commands, with a separator between each pair.
    /// Unlike the other stacks in this class, it leaves the image and title options unset.
    /// </summary>
    public IMenuItem CreateModifyOtherStackMenuItem()
    {
        return menu.CreateStackMenuItem(new StackMenuItem()
        {
            Name = "modifyOther",
            Items = [
                menu.CreatePushItem<Commands.cUpdateFrame>(),
                menu.CreatePushItem<Commands.cDeleteFrame>(),
                new PulldownMenuItem()
                {
                    Name = "cModify",
                    Items =
                    [
                        menu.CreatePushItem<Commands.Modify.cModifyMultipleFrames>(),
                        menu.CreatePushItem<Commands.cModifyMultiOpening>(),
                        menu.CreateSeparator(),
                        menu.CreatePushItem<Commands.cChangeToDefaultWallFraming>(),
                        menu.CreatePushItem<Commands.cChangeToDefaultOpening>(),
                        menu.CreateSeparator(),
                        menu.CreatePushItem<Commands.cSaveFramingAsConfiguration>(),
                        menu.CreatePushItem<Commands.cSaveOpeningConfiguration>()
                    ]
                }
            ]
        });
    }

    /// <summary>
    /// Split button with a fixed list and no flag checks. cMarkAllFramesByNumberingSetup is listed
    /// twice, and the second entry carries a name string.
    /// </summary>
    public IMenuItem CreateNumberingMenuItem()
    {
        List<IMenuItem> items =
            [
                menu.CreatePushItem<Commands.Workshop.cMarkAllFramesByNumberingSetup>(),
                menu.CreatePushItem<Commands.Workshop.cMarkAllFramesByNumberingSetup>("uniqueNamecMarkAllFramesByNumberingSetup"),
                menu.CreatePushItem<Commands.Workshop.cElementNumberingSetup>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.Workshop.cFrameHostNumbering>(),
                menu.CreatePushItem<Commands.Workshop.cPartNumbering>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.Workshop.cElementsBatchNumbering>()
            ];
        return menu.CreateSplitMenuItem(new SplitMenuItem()
        {
            Name = "NumberElements",
            Title = "Number Elements",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }
    /// <summary>
    /// Builds the "Split Parts" split button. The fixed list ends with a separator, and
    /// IsRalvolixTool decides what follows it. When the flag is true, only cResetAllParts is added,
    /// giving 14 entries. When it is false, the part-assembly menu, a separator, two reset
    /// commands, cResetAllParts, a separator and apply sheathing are added, giving 20.
    /// </summary>
    public IMenuItem CreateSplitPartsMenuItem()
    {
        List<IMenuItem> items =
            [
                menu.CreatePushItem<Commands.cSplitParts>(),
                menu.CreatePushItem<Commands.cSplitParts>("uniqueNamecSplitParts"),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cUpdatePartsParameters>(),
                menu.CreatePushItem<Commands.Workshop.cPartNumbering>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cSheathingConfigurationForm>(),
                menu.CreatePushItem<Commands.cNonSheathingPartConfigurationForm>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.Sheathing.cModifyPartSplit>(),
                menu.CreatePushItem<Commands.Sheathing.cModifySheathingPanelingOpenings>(),
                menu.CreatePushItem<Commands.cSplitOnePartOnTheFly>(),
                menu.CreateSeparator(),
       ];
        if (!FramingExtensions4D.GLOBAL_STATE.IsRalvolixTool)
        {
            items.Add(menu.CreatePushItem<Commands.Assembly.cShowPartAssemblyFloatingMenu>());
            items.Add(menu.CreateSeparator());
            items.Add(menu.CreatePushItem<Commands.cResetParts>());
            items.Add(menu.CreatePushItem<Commands.cResetPartsNotPredefinedToBeFramed>());
        }
        // Outside both flag blocks, so reset-all-parts is always present whatever IsRalvolixTool
        // holds.
        items.Add(menu.CreatePushItem<Commands.cResetAllParts>());
        if (!FramingExtensions4D.GLOBAL_STATE.IsRalvolixTool)
        {
            items.Add(menu.CreateSeparator());
            items.Add(menu.CreatePushItem<Commands.cApplySheathing>());
        }
        return menu.CreateSplitMenuItem(new SplitMenuItem()
        {
            Name = "SplitParts",
            Title = "Split Parts",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }
    /// <summary>
    /// Builds the "Create Assembly" split button. It starts from 13 fixed entries, with the create
    /// command listed twice and the second carrying a name string. The flags then add to it:
    /// IsSteel adds the screw count right after the mass calculation, and a false IsRalvolixTool
    /// adds purge, the part-assembly menu and a separator.
    /// </summary>
    public IMenuItem CreateAssemblyMenuItem()
    {
        List<IMenuItem> items =
       [
           menu.CreatePushItem<Commands.cCreateAssembly>(),
                menu.CreatePushItem<Commands.cCreateAssembly>("uniqueNamecCreateAssembly"),
                menu.CreatePushItem<Commands.cWorkshopDrawingConfig>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.Assembly.cOpenSheet>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cCreateMultiHostAssembly>(),
                menu.CreatePushItem<Commands.cUpdateAssemblies>(),
                menu.CreatePushItem<Commands.cUpdateAssembliesPartially>(),
                menu.CreatePushItem<Commands.cDisassembleAssembly>(),
                menu.CreateSeparator(),
                 menu.CreatePushItem<Commands.cCalculateAssemblyDimensions>(),
                menu.CreatePushItem<Commands.cCalculateFrameElementsMass>()
       ];
        if (CreateMenu.IsSteel)
        {
            items.Add(menu.CreatePushItem<Commands.cCalculateNumberOfScrews>());
        }
        // This separator is added in every case, so the steel-only entry and the rest stay apart
        // from what follows.
        items.Add(menu.CreateSeparator());
        if (!FramingExtensions4D.GLOBAL_STATE.IsRalvolixTool)
        {
            items.Add(menu.CreatePushItem<Commands.cPurgeFreeDetailViews>());
            items.Add(menu.CreatePushItem<Commands.Assembly.cShowPartAssemblyFloatingMenu>());
            items.Add(menu.CreateSeparator());
        }
        // The dimensioning-plane and smart-tagging entries close the list whichever flags are set.
        items.Add(menu.CreatePushItem<Commands.cOpenDimensioningPlane>());
        items.Add(menu.CreateSeparator());
        items.Add(menu.CreatePushItem<Commands.cSmartTaggingConfiguration>());
        return menu.CreateSplitMenuItem(new SplitMenuItem()
        {
            Name = "CreateAssembly",
            Title = "Create Assembly",
            IsSynchronizedWithCurrentItem = false,
            Items = items
        });
    }

    /// <summary>
    /// Variant of the assembly split button for SIP parts, built inline with no flag checks. It
    /// uses the same Name and Title as CreateAssemblyMenuItem. It puts the SIP create command
    /// first, uses the SIP update command, and also lists the plain cCreateAssembly command after
    /// purge.
    /// </summary>
    public IMenuItem CreateSipAssemblyMenuItem()
    {
        return menu.CreateSplitMenuItem(new SplitMenuItem()
        {
            Name = "CreateAssembly",
            Title = "Create Assembly",
            IsSynchronizedWithCurrentItem = false,
            Items = [
            menu.CreatePushItem<Commands.Assembly.cCreateSipPartAssembly>(),
                menu.CreatePushItem<Commands.Assembly.cCreateSipPartAssembly>("uniqueNamecCreateAssembly"),
                menu.CreatePushItem<Commands.cWorkshopDrawingConfig>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.Assembly.cOpenSheet>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cCreateMultiHostAssembly>(),
                menu.CreatePushItem<Commands.cUpdateSipAssembly>(),
                menu.CreatePushItem<Commands.cUpdateAssembliesPartially>(),
                menu.CreatePushItem<Commands.cDisassembleAssembly>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cCalculateAssemblyDimensions>(),
                menu.CreatePushItem<Commands.cCalculateFrameElementsMass>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cPurgeFreeDetailViews>(),
                menu.CreatePushItem<Commands.cCreateAssembly>(),
                    menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cOpenDimensioningPlane>(),
                menu.CreateSeparator(),
                menu.CreatePushItem<Commands.cSmartTaggingConfiguration>()
            ]
        });
    }
    /// <summary>
    /// Builds the configuration stack from two lists. items feeds the "cConfigs" pulldown, and
    /// configs feeds the "cSettings" pulldown. When IsConcrete is false, items gets its separators
    /// and its part, detail, numbering, drawing and custom-connection entries. configs gets the
    /// three template-project entries, and both lists end with help.
    /// </summary>
    public IMenuItem CreateConfigurationsStackMenuItem()
    {
        // Every entry here passes a name string ending in "1", such as "cFramingConfiguration1".
        // This gives them names of their own apart from the same command types used in the split
        // buttons.
        List<IMenuItem> items = [
             menu.CreatePushItem<Commands.cFramingConfiguration>("cFramingConfiguration1")
        ];
        if (!CreateMenu.IsConcrete)
        {
            items.Add(menu.CreateSeparator());
            items.Add(menu.CreatePushItem<Commands.cSheathingConfigurationForm>("cPartConfigurationForm1"));
            items.Add(menu.CreatePushItem<Commands.cNonSheathingPartConfigurationForm>("cNonSheathingPartConfigurationForm1"));
            items.Add(menu.CreateSeparator());
            items.Add(menu.CreatePushItem<Commands.cDetailConfiguration>("cDetailConfiguration1"));
            items.Add(menu.CreateSeparator());
            items.Add(menu.CreatePushItem<Commands.Workshop.cElementNumberingSetup>("cElementNumberingSetup1"));
            items.Add(menu.CreatePushItem<Commands.cWorkshopDrawingConfig>("cWorkshopDrawingConfig1"));
            items.Add(menu.CreateSeparator());
            items.Add(menu.CreatePushItem<Commands.cCheckCustomConnections>());
        }
        
        List<IMenuItem> configs = [
             menu.CreatePushItem<Commands.cLoadFamiliesAndSchedules>(),
             menu.CreateSeparator(),
             menu.CreatePushItem<Commands.cUpdateFrameByMaxSpacing>(),
             menu.CreateSeparator(),
             menu.CreatePushItem<Commands.cCheckWallFramings>(),
             menu.CreatePushItem<Commands.Modify.cModifyStructuralFramings>(),
             menu.CreatePushItem<Commands.Modify.cModifyStructuralConnections>(),
             menu.CreateSeparator(),
             menu.CreatePushItem<Commands.cConfigurePaths>()
        ];
        if (!CreateMenu.IsConcrete)
        {
            configs.Add(menu.CreateSeparator());
            configs.Add(menu.CreatePushItem<Commands.TemplateProject.cRevitTemplateFilePathConfiguration>());
            configs.Add(menu.CreatePushItem<Commands.TemplateProject.cTransferProjectStandarts>());
            configs.Add(menu.CreatePushItem<Commands.TemplateProject.cLoadAnnotationSymbols>());
        }

        // Added after the optional template-project block, so help is always the last settings
        // entry in both cases.
        configs.Add(menu.CreateSeparator());
        configs.Add(menu.CreatePushItem<Commands.cEHelp>());

        // In the concrete case the stack holds wall link, the framing configuration button
        // directly, and the settings pulldown. The items list is not placed in this branch.
        if (CreateMenu.IsConcrete)
        {
            return menu.CreateStackMenuItem(new StackMenuItem()
            {
                Name = "configurationStack",
                Items = [
                    menu.CreatePushItem<Commands.cWallLink>(),
                    menu.CreatePushItem<Commands.cFramingConfiguration>("cFramingConfiguration1"),
                    new PulldownMenuItem()
                    {
                        Name = "cSettings",
                        Title = string.Empty,
                        Items=configs,
                        UseSmallImagesForChildItems = true
                    },
                ]
            });
        }
        else
        {
            // In the non-concrete case both pulldowns sit in the stack beside wall link with empty
            // titles. Only the settings pulldown asks for small images on its child items.
            return menu.CreateStackMenuItem(new StackMenuItem()
            {
                Name = "configurationStack",
                Items =
                [
                    menu.CreatePushItem<Commands.cWallLink>(),
                       new PulldownMenuItem()
                       {
                           Name = "cConfigs",
                           Title = string.Empty,
                           Items=items
                       },
                    new PulldownMenuItem()
                    {
                        Name = "cSettings",
                        Title = string.Empty,
                        Items=configs,
                        UseSmallImagesForChildItems = true
                    },
                ]
            });
        }


    }
    /// <summary>
    /// Single "settings" pulldown with a fixed list and no flag checks. It holds the same commands
    /// as the non-concrete settings list, plus wall link after a separator, and ends with help.
    /// </summary>
    public IMenuItem CreateSettingsMenuItem()
    {
        return menu.CreatePullDownItem("settings", string.Empty, [
            menu.CreatePushItem<Commands.cLoadFamiliesAndSchedules>(),
             menu.CreateSeparator(),
            menu.CreatePushItem<Commands.cWallLink>(),
            menu.CreateSeparator(),
             menu.CreatePushItem<Commands.cCheckWallFramings>(),
             menu.CreatePushItem<Commands.Modify.cModifyStructuralFramings>(),
             menu.CreatePushItem<Commands.Modify.cModifyStructuralConnections>(),
             menu.CreateSeparator(),
             menu.CreatePushItem<Commands.cConfigurePaths>(),
             menu.CreateSeparator(),
             menu.CreatePushItem<Commands.TemplateProject.cRevitTemplateFilePathConfiguration>(),
             menu.CreatePushItem<Commands.TemplateProject.cTransferProjectStandarts>(),
                    menu.CreatePushItem<Commands.TemplateProject.cLoadAnnotationSymbols>(),
             menu.CreateSeparator(),
             menu.CreatePushItem<Commands.cEHelp>()
            ]);

    }
}
