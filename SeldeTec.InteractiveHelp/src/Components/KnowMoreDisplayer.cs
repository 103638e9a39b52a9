using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SeldeTec.InteractiveHelp.ToolTips;

namespace SeldeTec.InteractiveHelp.Components
{
    /// <summary>
    /// Shows the dimmed full-panel rectangle with a "learn more" tooltip on top, and removes both
    /// on close or on Remove.
    /// </summary>
    internal class KnowMoreDisplayer
    {
        #region Fields

        private readonly Panel displayPanel;
        private readonly OverlayRect knowMoreOverlayRect;
        private LearnMoreToolTip knowMoreToolTipOnTop;

        #endregion Fields

        #region Contructors

        internal KnowMoreDisplayer(Panel displayPanel)
        {
            this.displayPanel = displayPanel;
            knowMoreOverlayRect = new OverlayRect(displayPanel);
        }

        #endregion

        #region Internal

        internal void Show(OverlayRect overlayRect, string text, string header)
        {
            // The dimming rectangle is sized to the panel's current size and does not follow later
            // resizes.
            knowMoreOverlayRect.Rectangle.Width = (int) displayPanel.ActualWidth;
            knowMoreOverlayRect.Rectangle.Height = (int) displayPanel.ActualHeight;
            knowMoreOverlayRect.Rectangle.Opacity = 0.5;
            AddChildToDisplayPanel(knowMoreOverlayRect.Rectangle);

            // A new tooltip is built on each call and starts transparent until the fade below
            // reaches it. The handlers below keep to this call's tooltip, which a later Show, a
            // close or Remove may already have taken out of the field.
            var toolTip = knowMoreToolTipOnTop = new LearnMoreToolTip();
            AddChildToDisplayPanel(knowMoreToolTipOnTop);
            knowMoreToolTipOnTop.LearnMoreHeader.Text = header;
            knowMoreToolTipOnTop.LearnMoreText.Text = text;
            knowMoreToolTipOnTop.Opacity = 0;

            var overlayRectAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(250))
            {
                EasingFunction = new BackEase {EasingMode = EasingMode.EaseOut}
            };

            var learnMoreToolTipAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(500))
            {
                EasingFunction = new BackEase {EasingMode = EasingMode.EaseOut}
            };

            // The tooltip fades in only after the 250 ms overlay fade ends, so it appears in
            // sequence: 250 ms, then 500 ms.
            overlayRectAnimation.Completed += (s, a) =>
            {
                toolTip.BeginAnimation(UIElement.OpacityProperty, learnMoreToolTipAnimation);
            };

            // The animation runs on the caller's overlay rectangle, not on the dimming rectangle
            // added above.
            overlayRect.Rectangle.BeginAnimation(UIElement.OpacityProperty, overlayRectAnimation);

            knowMoreToolTipOnTop.CloseButton.Click += (o, eventArgs) =>
            {
                RemoveChildFromDisplayPanel(knowMoreOverlayRect.Rectangle);
                RemoveChildFromDisplayPanel(toolTip);
                if (knowMoreToolTipOnTop == toolTip)
                {
                    knowMoreToolTipOnTop = null;
                }
            };
        }

        /// <summary>
        /// Safe to call when nothing is shown; each removal is guarded by null or membership
        /// checks.
        /// </summary>
        internal void Remove()
        {
            if (knowMoreToolTipOnTop != null)
            {
                if (displayPanel.Children.Contains(knowMoreOverlayRect.Rectangle))
                {
                    RemoveChildFromDisplayPanel(knowMoreToolTipOnTop);
                }
                knowMoreToolTipOnTop = null;
            }

            if (displayPanel.Children.Contains(knowMoreOverlayRect.Rectangle))
            {
                RemoveChildFromDisplayPanel(knowMoreOverlayRect.Rectangle);
            }
        }

        #endregion Internal

        #region Private

        /// <summary>
        /// Add and remove swallow InvalidOperationException and ArgumentException, so failures here
        /// pass silently.
        /// </summary>
        private void AddChildToDisplayPanel(UIElement child)
        {
            try
            {
                displayPanel.Children.Add(child);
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
                displayPanel.Children.Remove(child);
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        #endregion Private
    }
}
