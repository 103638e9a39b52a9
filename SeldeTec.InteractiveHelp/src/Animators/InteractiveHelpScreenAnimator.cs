using System;
using System.Windows;
using System.Windows.Media.Animation;
using SeldeTec.InteractiveHelp.Components;

namespace SeldeTec.InteractiveHelp.Animators
{
    internal class InteractiveHelpScreenAnimator
    {
        #region Internal

        /// <summary>
        /// Fades the overlay rectangle from 0 to 1 over 250 ms; BackEase overshoots before
        /// settling, and the caller's handler runs when the fade completes.
        /// </summary>
        internal void StartOverlayRectShowAnimation(OverlayRect overlayRect, EventHandler completedHandler)
        {
            var doubleAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(250))
            {
                EasingFunction = new BackEase {EasingMode = EasingMode.EaseOut}
            };
            doubleAnimation.Completed += completedHandler;
            overlayRect.Rectangle.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
        }

        #endregion
    }
}
