/*
 * Describes one menu command: its identifying name, shown text, tooltip, optional icon and the
 * callback run with a UIDocument.
 */
using System;
using System.Windows.Controls;
using Autodesk.Revit.UI;

namespace GarveDex.CommonControls.Models.Commands;

public class ActionCommandItem
{
    public string Name
    {
        get; set;
    }

    public string DisplayName
    {
        get; set;
    }

    public string Tooltip
    {
        get; set;
    }

    public Image Icon
    {
        get; set;
    }

    public Action<UIDocument> CommandActionCallback
    {
        get; set;
    }
}
