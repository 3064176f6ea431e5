/*
 * Code-behind for an ordering control that exposes a bindable caption, OrderByLabel, which
 * defaults to the localized "labelOrderBy" text with "Order by:" as fallback.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.CommonControls.UI.Ordering
{
    public partial class OrderByView : UserControl
    {
        public OrderByView()
        {
            InitializeComponent();

        }

        #region DependencyProperty instance

        /// <summary>
        /// The default is read once, when the static field is initialized, so it keeps the language
        /// that was active at that moment.
        /// </summary>
        public static readonly DependencyProperty OrderByLabelProperty =
          DependencyProperty.Register("OrderByLabel", typeof(String), typeof(OrderByView), new PropertyMetadata(Localization.GetString("labelOrderBy", "Order by:")));

        #endregion //DependencyProperty instance

        #region Properties

        public String OrderByLabel
        {
            get { return (String)GetValue(OrderByLabelProperty); }
            set { SetValue(OrderByLabelProperty, value); }
        }

        #endregion //Properties
    }
}
