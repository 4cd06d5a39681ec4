/*
 * Builds in code the visual tree that a menu item's template produces: a row showing icon, header,
 * key gesture text and submenu chevron, plus a popup that holds the submenu's items. Build creates
 * each part, gives it a PART_ name, registers it in the name scope when one is supplied, and binds
 * it to properties of the templated menu item. Most values are set at Template priority, so values
 * of higher priority can override these defaults. Theme brushes and the popup's flow direction
 * come from dynamic resources and follow resource changes.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Path = Avalonia.Controls.Shapes.Path;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Pdm.UI;

public partial class MenuItemTemplates
{
    private partial class MenuItemTemplateBuilder
    {
        /// <summary>
        /// Returns the root Panel, which holds both the row and the popup. The service provider may
        /// be null, or may lack an INameScope. Either way the parts still get their Name, but
        /// nothing is registered, so a scope lookup by PART_ name will not find them.
        /// </summary>
        public static object Build(IServiceProvider serviceProvider)
        {
            var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

            var root = new Panel();

            var layoutRoot = new Border();
            root.Children.Add(layoutRoot);
            layoutRoot.Name = "PART_LayoutRoot";
            nameScope?.Register("PART_LayoutRoot", layoutRoot);
            // Background, corner radius and minimum height track the menu item through template
            // bindings, so styling the item restyles the row.
            layoutRoot.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            layoutRoot.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            layoutRoot.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty), BindingPriority.Template);
            layoutRoot.SetValue(Decorator.PaddingProperty, new Thickness(12, 0, 12, 0), BindingPriority.Template);

            var grid = new Grid();
            layoutRoot.Child = grid;
            // Column 0 is a fixed 16px icon slot and column 1 takes the remaining width for the
            // header. The two Auto columns size to the gesture text and the chevron, and collapse
            // when those are hidden. The header text therefore starts 40px from the row's left
            // edge: 12 padding + 16 icon + 12 header margin.
            grid.ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(16, GridUnitType.Pixel)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            };

            var iconPresenter = new ContentControl();
            grid.Children.Add(iconPresenter);
            iconPresenter.Name = "PART_IconPresenter";
            nameScope?.Register("PART_IconPresenter", iconPresenter);
            iconPresenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            iconPresenter.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);
            iconPresenter.Bind(ContentControl.ContentProperty, new TemplateBinding(MenuItem.IconProperty), BindingPriority.Template);
            iconPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            iconPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

            var headerPresenter = new ContentPresenter();
            grid.Children.Add(headerPresenter);
            headerPresenter.Name = "PART_HeaderPresenter";
            nameScope?.Register("PART_HeaderPresenter", headerPresenter);
            headerPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            // The header comes from the templated control's Header property. With access-key
            // recognition on, an underscore-marked character in a string header becomes an access
            // key.
            headerPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(HeaderedSelectingItemsControl.HeaderProperty), BindingPriority.Template);
            headerPresenter.SetValue(Layoutable.MarginProperty, new Thickness(12, 0, 0, 0), BindingPriority.Template);
            headerPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            headerPresenter.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);

            var inputGestureText = new TextBlock();
            grid.Children.Add(inputGestureText);
            inputGestureText.Name = "PART_InputGestureText";
            nameScope?.Register("PART_InputGestureText", inputGestureText);
            inputGestureText.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            inputGestureText.Classes.Add("mono");
            // The converter turns the item's InputGesture into the displayed text.
            inputGestureText.Bind(TextBlock.TextProperty, new TemplateBinding(MenuItem.InputGestureProperty)
            {
                Converter = KeyGestureText.Instance
            }, BindingPriority.Template);
            inputGestureText.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("PdmMuted"));
            inputGestureText.SetValue(TextBlock.FontSizeProperty, 11d, BindingPriority.Template);
            inputGestureText.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            inputGestureText.SetValue(Layoutable.MarginProperty, new Thickness(24, 0, 0, 0), BindingPriority.Template);
            // A null InputGesture hides the text, so its Auto column shrinks to zero and does not
            // reserve the 24px left margin.
            inputGestureText.Bind(Visual.IsVisibleProperty, new TemplateBinding(MenuItem.InputGestureProperty)
            {
                Converter = ObjectConverters.IsNotNull
            }, BindingPriority.Template);

            var chevronPath = new Path();
            grid.Children.Add(chevronPath);
            chevronPath.Name = "PART_ChevronPath";
            nameScope?.Register("PART_ChevronPath", chevronPath);
            chevronPath.SetValue(Grid.ColumnProperty, 3, BindingPriority.Template);
            // Hidden by default, so items without a submenu show no chevron. Something outside
            // this builder has to make it visible.
            chevronPath.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            chevronPath.Bind(Shape.StrokeProperty, new DynamicResourceExtension("PdmMuted"));
            chevronPath.SetValue(Shape.StrokeThicknessProperty, 1.6d, BindingPriority.Template);
            chevronPath.SetValue(Shape.StrokeLineCapProperty, PenLineCap.Round, BindingPriority.Template);
            chevronPath.SetValue(Shape.StrokeJoinProperty, PenLineJoin.Round, BindingPriority.Template);
            chevronPath.SetValue(Layoutable.WidthProperty, 7d, BindingPriority.Template);
            chevronPath.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);
            chevronPath.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
            chevronPath.SetValue(Layoutable.MarginProperty, new Thickness(16, 0, 0, 0), BindingPriority.Template);
            chevronPath.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            // The geometry is two strokes meeting at a point on the right. Uniform stretch scales
            // it into the 7 by 12 box while keeping its proportions.
            chevronPath.SetValue(Path.DataProperty, Geometry.Parse("M9,5 L15,12 L9,19"), BindingPriority.Template);

            var popup = new Popup();
            root.Children.Add(popup);
            popup.Name = "PART_Popup";
            nameScope?.Register("PART_Popup", popup);
            // The popup opens against the item's right edge, aligned to its top. The -6 offset
            // pulls it 6px left so it overlaps the row slightly. Light dismiss is off, so a click
            // outside does not close the popup on its own.
            popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
            popup.SetValue(Popup.IsLightDismissEnabledProperty, false, BindingPriority.Template);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.RightEdgeAlignedTop, BindingPriority.Template);
            popup.SetValue(Popup.HorizontalOffsetProperty, -6d, BindingPriority.Template);
            // The two-way binding keeps the popup and the item's IsSubMenuOpen in step. Setting
            // the property opens or closes the popup, and a popup that closes writes false back.
            popup.Bind(Popup.IsOpenProperty, new TemplateBinding(MenuItem.IsSubMenuOpenProperty)
            {
                Mode = BindingMode.TwoWay
            }, BindingPriority.Template);

            var popupBorder = new Border();
            popup.Child = popupBorder;
            popupBorder.Bind(Border.BackgroundProperty, new DynamicResourceExtension("PdmSurface"));
            popupBorder.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("PdmBorder"));
            popupBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
            popupBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(11), BindingPriority.Template);
            popupBorder.SetValue(Decorator.PaddingProperty, new Thickness(6), BindingPriority.Template);
            // The 210px minimum keeps short submenus from shrinking to the width of their longest
            // header.
            popupBorder.SetValue(Layoutable.MinWidthProperty, 210d, BindingPriority.Template);
            // The submenu's flow direction comes from a resource, so it can be switched between
            // left-to-right and right-to-left without rebuilding the template.
            popupBorder.Bind(Visual.FlowDirectionProperty, new DynamicResourceExtension("PdmFlowDirection"));

            var scrollViewer = new ScrollViewer();
            popupBorder.Child = scrollViewer;

            var itemsPresenter = new ItemsPresenter();
            scrollViewer.Content = itemsPresenter;
            itemsPresenter.Name = "PART_ItemsPresenter";
            nameScope?.Register("PART_ItemsPresenter", itemsPresenter);
            // The items panel comes from the menu item's ItemsPanel, so changing that property
            // changes how submenu items are laid out. The ScrollViewer lets a submenu taller than
            // the space available scroll.
            itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty), BindingPriority.Template);
            // Makes the presenter a shared-size scope. SharedSizeGroup columns in descendant grids
            // then line up across the items of this submenu only.
            itemsPresenter.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);

            return root;
        }
    }
}
