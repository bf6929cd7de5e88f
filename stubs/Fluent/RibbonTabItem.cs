// Stand-in for Fluent.Ribbon (not served here): a ribbon tab, its items are the groups.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class RibbonTabItem : HeaderedItemsControl
    {
        static RibbonTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonTabItem), new FrameworkPropertyMetadata(typeof(RibbonTabItem)));
        }
    }
}
