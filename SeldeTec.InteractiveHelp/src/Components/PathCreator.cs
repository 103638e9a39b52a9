using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SeldeTec.InteractiveHelp.Components
{
    /// <summary>
    /// Builds yellow outlines around help-carrying controls in the display panel's coordinates.
    /// </summary>
    internal class PathCreator
    {
        #region Fields

        private readonly Panel displayPanel;

        #endregion Fields

        #region Contructors

        internal PathCreator(Panel displayFrame)
        {
            displayPanel = displayFrame;
        }

        #endregion Contructors

        #region Internal

        internal ICollection<Path> CreatePaths(ICollection<FrameworkElement> controlsWithHelp)
        {
            ICollection<Path> paths = new System.Collections.ObjectModel.Collection<Path>();

            foreach (var control in controlsWithHelp)
            {
                paths.Add(CreatePath(control));
            }

            return paths;
        }

        #endregion

        #region Private

        private Path CreatePath(FrameworkElement control)
        {
            // Requires the control to be a visual descendant of the display panel;
            // TransformToAncestor throws otherwise.
            Point controlPosition = control.TransformToAncestor(displayPanel).Transform(new Point(0, 0));
            // Pads 2 px on each side, e.g. a 100x30 control at (10,10) gives a 104x34 rect at
            // (8,8), just clearing the 2 px stroke.
            var rect = new Rect(controlPosition.X - 2, controlPosition.Y - 2, control.ActualWidth + 4, control.ActualHeight + 4);

            return new Path
            {
                Data = new RectangleGeometry(rect)
                {
                    RadiusX = 0,
                    RadiusY = 0,
                },

                Stroke = new SolidColorBrush(Colors.Yellow),

                StrokeThickness = 2
            };
        }

        #endregion Private
    }
}
