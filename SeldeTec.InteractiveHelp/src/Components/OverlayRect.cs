/*
 * Builds a black rectangle the size of a panel that dims the whole panel except for holes over
 * given controls. Show resizes the rectangle, gives it an even-odd opacity mask with holes at each
 * control's position in the panel, and adds it to the panel. Remove takes it out again. A
 * left-button release on the rectangle raises MouseClicked. CreateOverlayRect also gives callers a
 * separate rectangle of the same size, which is not wired to that event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SeldeTec.InteractiveHelp.Components
{
    class OverlayRect
    {
        internal OverlayRect (Panel displayPanel)
        {
            this.displayPanel = displayPanel;
            this.Rectangle = CreateOverlayRect();
            this.Rectangle.MouseLeftButtonUp += (sender, args) => RaiseMouseClicked();
        }

        internal event EventHandler MouseClicked;
        internal Rectangle Rectangle { get; private set; }

        internal Rectangle CreateOverlayRect()
        {
            var rectangle = new Rectangle
            {
                Width = (int)displayPanel.ActualWidth,
                Height = (int)displayPanel.ActualHeight
            };
            Canvas.SetLeft(rectangle, 0);
            Canvas.SetTop(rectangle, 0);

            rectangle.Fill = new SolidColorBrush(Colors.Black);
            rectangle.Opacity = 1;

            return rectangle;
        }

        internal void Show(ICollection<FrameworkElement> controlsWithHelp)
        {
            this.Rectangle.Width = (int) this.displayPanel.ActualWidth;
            this.Rectangle.Height = (int) this.displayPanel.ActualHeight;

            // The first geometry covers the whole panel. Under the even-odd rule, a point that is
            // also inside one control rectangle lies in two shapes, so it is left unfilled.
            // Example: with an 800x600 panel and a control at (100,50) sized 200x30, the mask is
            // transparent across that 200x30 box and the control shows undimmed.
            var geometryCollection = new GeometryCollection
            {
                new RectangleGeometry(new Rect(0, 0, this.displayPanel.ActualWidth, this.displayPanel.ActualHeight))
            };

            foreach (var controlWithHelp in controlsWithHelp)
            {
                // This maps the control's top-left corner into panel coordinates, so the control
                // must be a visual descendant of the panel.
                var location = controlWithHelp.TransformToAncestor(this.displayPanel).Transform(new Point(0, 0));

                var rectangleGeometry = new RectangleGeometry(new Rect(location.X, location.Y, controlWithHelp.ActualWidth, controlWithHelp.ActualHeight))
                {
                    RadiusX = 0,
                    RadiusY = 0,
                };

                geometryCollection.Add(rectangleGeometry);
            }

            var group = new GeometryGroup
            {
                Children = geometryCollection,
                FillRule = FillRule.EvenOdd,
            };

            var drawing = new GeometryDrawing { Pen = new Pen(new SolidColorBrush(Colors.Black), 1), Brush = new SolidColorBrush(Colors.Red), Geometry = group };
            // Only the mask's alpha counts. Filled areas leave the black rectangle at 10% opacity,
            // holes make it fully transparent, and the red colour never shows.
            var brush = new DrawingBrush(drawing) { Opacity = 0.1 };
            
            this.Rectangle.OpacityMask = brush;

            this.AddChildToDisplayPanel(this.Rectangle);
        }

        internal void Remove()
        {
            // If Show was never called, or the rectangle is already gone, there is nothing to
            // remove.
            if (!this.displayPanel.Children.Contains(this.Rectangle))
            {
                return;
            }

            this.RemoveChildFromDisplayPanel(this.Rectangle);
        }

        /// <summary>
        /// Exceptions of these two types from the panel are swallowed, so a failed add never
        /// reaches the caller.
        /// </summary>
        private void AddChildToDisplayPanel(UIElement child)
        {
            try
            {
                this.displayPanel.Children.Add(child);
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        private void RemoveChildFromDisplayPanel(UIElement child)
        {
            try
            {
                this.displayPanel.Children.Remove(child);
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        private readonly Panel displayPanel;

        private void RaiseMouseClicked()
        {
            var handler = MouseClicked;
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
