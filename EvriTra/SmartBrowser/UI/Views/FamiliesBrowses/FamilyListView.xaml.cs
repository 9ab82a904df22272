/*
 * Code-behind for the family list: it mirrors the list box selection into the view model's
 * Selected collection, starts a Revit drag-and-drop of the first selected family file once the
 * mouse moves far enough from a recorded press, and turns Ctrl+wheel into zoom through the view
 * model's layout manager. The mouse-down, mouse-move and mouse-up handlers share _startPoint and
 * _isDragging, so a drag can only begin after a left-button press has been recorded and not yet
 * cleared by release.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Windows.Point;
using Autodesk.Revit.UI;
using EvriTra.CommonControls.UI.ViewLayoutManagement;
using EvriTra.DataAnalytics;
using GoogleAnalytics = EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class FamilyListView
    {

        #region Properties

        /// <summary>
        /// Marks "no press recorded" when _startPoint equals it; mouse-up resets _startPoint to it,
        /// which blocks drag until the next press.
        /// </summary>
        private Point _nullPoint;
        private Point _startPoint;
        /// <summary>
        /// Set for the duration of StartDrag so mouse moves during the drag loop cannot start a
        /// second drag.
        /// </summary>
        private bool _isDragging;
        #endregion

        #region Constructor

        public FamilyListView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Событие при получении элементом фокуса
        /// </summary>
        private void Selector_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns early when the list has more than one item and either side is null or
                // both selections have equal counts; otherwise it clears both. So a list of 0 or 1
                // items is always cleared on focus, and so is a longer list whose counts differ
                // (model 3, list 2).
                if (lvFamilies.Items.Count > 1 && ((DataContext as FamilyListViewModel)?.Selected == null ||
                    lvFamilies.SelectedItems == null ||
                    (DataContext as FamilyListViewModel)?.Selected?.Count == lvFamilies.SelectedItems?.Count)) return;
                (DataContext as FamilyListViewModel)?.Selected?.Clear();
                lvFamilies.SelectedItems?.Clear();
            }
            catch
            {
                // ignored
            }
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Each branch below depends on the view model, so any other data context leaves
                // the selection unmirrored.
                if (!(DataContext is FamilyListViewModel model))
                    return;

                //SelectedItems
                if (!e.RemovedItems.IsNullOrEmptyIList() && e.AddedItems.IsNullOrEmptyIList())
                {
                    // Only removals: copy what is still selected; if nothing is left and the list
                    // holds a single item, that item becomes the model selection anyway.
                    if (lvFamilies.SelectedItems.Count != 0)
                        model.Selected = new ObservableCollection<oFamily>(lvFamilies.SelectedItems.Cast<oFamily>().ToList());
                    else if (lvFamilies.Items.Count == 1)
                        model.Selected = new ObservableCollection<oFamily>(lvFamilies.Items.Cast<oFamily>().ToList());
                }
                else if (!e.RemovedItems.IsNullOrEmptyIList() && !e.AddedItems.IsNullOrEmptyIList())
                {
                    // Mixed change (for example a plain click on another item): rebuild from the
                    // control's full selection.
                    model.Selected = new ObservableCollection<oFamily>(lvFamilies.SelectedItems.Cast<oFamily>().ToList());
                }
                else if (e.RemovedItems.IsNullOrEmptyIList() && !e.AddedItems.IsNullOrEmptyIList())
                {
                    // Only additions: start a new collection if the model has none; otherwise
                    // append the added items to the existing one.
                    if (model.Selected == null || model.Selected.Count() == 0)
                    {
                        model.Selected = new ObservableCollection<oFamily>(e.AddedItems.Cast<oFamily>().ToList());

                    }
                    else
                    {
                        foreach (var item in e.AddedItems.Cast<oFamily>().ToList())
                        {
                            model.Selected.Add(item);
                        }
                    }
                }

                // Runs even when neither list had items, so the model is notified on every handled
                // change.
                model.SelectedChangedInTagging();

            }
            catch
            {
                // ignored
            }
        }
        #endregion

        #region Drag and Drop actions

        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // The comparison uses the exact runtime type, so subclasses of Border or Thumb still
            // allow a drag.
            var listNotDrag = new List<Type>
            { typeof(Border), typeof(System.Windows.Controls.Primitives.Thumb) };

            if (e.LeftButton == MouseButtonState.Pressed && !_isDragging && _startPoint != _nullPoint && !listNotDrag.Contains(e.OriginalSource.GetType()))
            {
                // Position relative to the root element, the same space as _startPoint.
                Point position = e.GetPosition(null);
                if (Math.Abs(position.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    //прошли в пределы контрола
                    Point localStart = e.GetPosition(this) + (_startPoint - position);
                    // Only the upper bounds are compared, so a press left of or above the control
                    // still passes.
                    if (ActualHeight >= localStart.Y && ActualWidth >= localStart.X)
                    {
                        StartDrag(e);
                    }
                }
            }
        }

        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }
        private void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _startPoint = _nullPoint;
            // Marks the release handled, so the bubbling left-button-up events never reach the
            // list's handlers.
            e.Handled = true;
        }

        private void StartDrag(MouseEventArgs e)
        {
            _isDragging = true;

            // Every early exit clears _isDragging, or later moves would never start a drag again.
            if (!(DataContext is FamilyListViewModel viewModel))
            {
                _isDragging = false;
                return;
            }
            // Only the first selected family is dragged, even when several are selected.
            var filePath = viewModel.Selected?.FirstOrDefault()?.FilePath;
            if (string.IsNullOrEmpty(filePath))
            {
                _isDragging = false;
                return;
            }

            // Revit drives the drop and invokes the view model's handler; the flag is cleared
            // after this returns.
            UIApplication.DoDragDrop(new List<string> { filePath }, viewModel.ActionDropHandler);

            _isDragging = false;

            GoogleAnalytics.Ga4Helper.SendSuccessEventToGa("FamilyListDragAndDropCmd", "None");
        }
        #endregion

        private void FamilyListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            IViewLayoutManager layoutManager = (DataContext as FamilyListViewModel)?.ViewLayoutManager;
            if (layoutManager == null) return;
            if (!layoutManager.IsControlDown()) return;
            // Positive delta (wheel forward) zooms in, anything else zooms out; the cast gives
            // both branches a common type.
            Action action = e.Delta > 0 ? layoutManager.ZoomIn : (Action)layoutManager.ZoomOut;
            action();
            // Stops the list from also scrolling on a Ctrl+wheel.
            e.Handled = true;
        }
    }
}
