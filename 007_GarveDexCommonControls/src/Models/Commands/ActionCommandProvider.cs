using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.UI;

namespace GarveDex.CommonControls.Models.Commands;

public class ActionCommandProvider
{
    /// <summary>
    /// Custom controls will show on the last position
    /// </summary>
    public List<Control> CustomControls;

    public List<ActionCommandItem> Commands
    {
        get => _commands;
        // AddCommand appends to this list, so assigning null makes later adds throw.
        set => _commands = value;
    }

    public void AddCommand(string name, string displayName, string tooltip, Action<UIDocument> callback)
    {
        AddCommand(name, displayName, tooltip, null, callback);
    }

    public void AddCommand(string name, string displayName, string tooltip, Image? icon, Action<UIDocument> callback)
    {
        _commands.Add(new ActionCommandItem { Name = name, DisplayName = displayName, CommandActionCallback = callback, Tooltip = tooltip, Icon = icon });
    }

    public void AddSeparator()
    {
        // Marker entries have empty text and a null callback. Invoking the callback without
        // checking Name first throws.
        AddCommand("--Separator--", "", "", null);
    }

    public void AddIsolateFrameHostCommands()
    {
        AddCommand("--IsolateFrameHost--", "", "", null);
    }

    /// <summary>
    /// Custom controls are appended after the caller's items. A null CustomControls adds nothing.
    /// </summary>
    public void OnMenuItemsEnded(List<Control> managerMenuItems)
    {
        if (CustomControls != null)
        {
            managerMenuItems.AddRange(CustomControls);
        }
    }

    /// <summary>
    /// Should be used at all screens that were not created explicit only for using particular command, or at places where it cannot be unritten for this purpose
    /// </summary>
    public bool ShowOtherMenus = true;

    private List<ActionCommandItem> _commands = new();
}
