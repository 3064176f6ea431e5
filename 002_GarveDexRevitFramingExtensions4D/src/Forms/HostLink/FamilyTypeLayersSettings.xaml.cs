/*
 * Lists a host type's layers and raises LayerSelected when a layer row is chosen, passing Row as
 * the source together with that layer's framing layer type and sheathing configuration name.
 * LayerSelectedEventArgs carries these three values read-only to listeners.
 */
using System;
using System.Windows.Controls;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The layers of a host type with their links; choosing a layer row tells which layer and configuration it is.
    /// </summary>
    public partial class FamilyTypeLayersSettings : UserControl
    {
        public FamilyTypeLayersSettings()
        {
            InitializeComponent();
        }

        public event EventHandler<LayerSelectedEventArgs> LayerSelected;

        private void Layers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, or an item that is not a HostObjectLayerConfigVM, raises
            // nothing.
            if (layers.SelectedItem is HostObjectLayerConfigVM layer)
            {
                // With no subscribers, the null-conditional call does nothing.
                LayerSelected?.Invoke(this, new LayerSelectedEventArgs(LayerSelectionSource.Row, layer.FramingLayerType, layer.SheathingConfigurationName));
            }
        }
    }

    public class LayerSelectedEventArgs : EventArgs
    {
        public LayerSelectedEventArgs(LayerSelectionSource selectionSource, FrameLayerType layerType, string sheathingPanelingConfigName)
        {
            SelectionSource = selectionSource;
            LayerType = layerType;
            SheathingPanelingConfigName = sheathingPanelingConfigName;
        }

        public LayerSelectionSource SelectionSource { get; }

        public FrameLayerType LayerType { get; }

        public string SheathingPanelingConfigName { get; }
    }
}
