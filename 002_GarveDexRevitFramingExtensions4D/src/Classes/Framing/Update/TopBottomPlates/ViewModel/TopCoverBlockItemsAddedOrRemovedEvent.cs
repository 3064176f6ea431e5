/*
 * A Prism pub-sub event with no added members; each publish hands its CustomConnectionBase payload
 * to subscribers.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
public class TopCoverBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase>
{
}
