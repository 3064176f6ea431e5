/*
 * An invisible element that relays a value from In to Out, so that one binding can feed another in
 * XAML. Setting In copies the value into Out, but only while Out has a binding. When Out changes
 * and its value does not come from a local source, a callback queued on the dispatcher at DataBind
 * priority sets Out back to the current In, so In takes precedence over whatever Out's source
 * pushed in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class ProxyInOut : FrameworkElement
    {

        public static DependencyProperty InProperty = DependencyProperty.Register(@"In",
       typeof(object), typeof(ProxyInOut), new FrameworkPropertyMetadata((d1, e) =>
       {
           // Update Out only when it is bound
           if (BindingOperations.GetBinding(d1, OutProperty) != null)
               ((ProxyInOut)d1).Out = e.NewValue;
       })
       {
           // In is one-way by default while Out is two-way, so binding Out writes the relayed
           // value back to Out's source.
           BindsTwoWayByDefault = false,
           DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
       }
       );

        public static DependencyProperty OutProperty = DependencyProperty.Register(@"Out",
            typeof(object), typeof(ProxyInOut), new FrameworkPropertyMetadata((d1, e) =>
                {
                    if (DependencyPropertyHelper.GetValueSource(d1, e.Property).BaseValueSource != BaseValueSource.Local)
                    {
                        var proxy = d1 as ProxyInOut;
                        object inValue = proxy.In;
                        // Object != compares references, so two equal boxed value types still
                        // count as different and schedule the reset.
                        if (e.NewValue != inValue) // prevent StackOverflow
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke
                                (System.Windows.Threading.DispatcherPriority.DataBind, new Action(() =>
                                    { proxy.Out = proxy.In; }));
                    }
                }
            )
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            }
        );

        public object In
        {
            get { return GetValue(InProperty); }
            set { SetValue(InProperty, value); }
        }

        public object Out
        {
            get { return GetValue(OutProperty); }
            set { SetValue(OutProperty, value); }
        }

        public ProxyInOut()
        {
            Visibility = Visibility.Hidden;
        }
    }
}
