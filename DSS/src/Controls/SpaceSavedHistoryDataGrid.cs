/*
 * Lets a click on a row's expand icon toggle that row's expansion in the space-saved history grid.
 * A preview left-button handler hit-tests the click point and accepts only an Image whose Tag is
 * "ExpandIcon". It walks up the visual tree to the enclosing DataGridRow and flips IsExpanded on
 * the row's HistoryGroupItemObject. The event is not marked handled, so the grid still processes
 * the click afterwards.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

using DSS.Utilities;
using DSS.Data;
namespace DSS.Controls
{
    class SpaceSavedHistoryDataGrid : DataGrid
    {
        public SpaceSavedHistoryDataGrid()
        {
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(SpaceSavedHistoryDataGrid_PreviewMouseLeftButtonDown);
        }

        /// <summary>
        /// As a preview event this runs before the DataGrid's own mouse handling. No hit, a
        /// non-image element or an image with another Tag leaves InputType at Unknown, and nothing
        /// happens.
        /// </summary>
        private void SpaceSavedHistoryDataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(this);
            HitTestResult result = VisualTreeHelper.HitTest(this, p);
            if (result == null)
                return;
            DependencyObject obj = result.VisualHit;
            GridElementType InputType = GridElementType.Unknown;
            if (obj is Image)
            {
                if ((obj as Image).Tag as string == "ExpandIcon")
                    InputType = GridElementType.ExpandIcon;
            }
            if (InputType != GridElementType.Unknown)
            {
                DataGridRow sHistoryGridRow = null;

                // Climbs from the image through its visual parents; reaching the root without a
                // row leaves sHistoryGridRow null and skips the toggle.
                while (obj != null)                                                         //find history grid row which contains info of space saved for current group
                {
                    if (obj is DataGridRow)
                    {
                        sHistoryGridRow = (obj as DataGridRow);
                        break;
                    }
                    else
                    {
                        obj = VisualTreeHelper.GetParent(obj);
                    } 
                }
                if (sHistoryGridRow !=null )
                {
                    // Rows bound to any other item type give null here and are left unchanged.
                    HistoryGroupItemObject sItem = sHistoryGridRow.Item as HistoryGroupItemObject;
                    if (sItem != null)
                    {
                        if (InputType == GridElementType.ExpandIcon )
                            sItem.IsExpanded = !sItem.IsExpanded;
                    }
                }
            
            }
        }
    }
}
