using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SeldeTec.InteractiveHelp.ToolTips.Animators
{
    /// <summary>
    /// Each animation installs a new ScaleTransform, replacing any running scale, and centres it on
    /// the pointer tip.
    /// </summary>
    internal class HelpToolTipAnimator
    {
        #region Fields

        private readonly HelpToolTip helpToolTip;
        private readonly InteractiveHelpControlProperties.HelpToolTipPosition helpToolTipPosition;

        #endregion Fields

        #region Constructors

        internal HelpToolTipAnimator(HelpToolTip helpToolTip, InteractiveHelpControlProperties.HelpToolTipPosition helpToolTipPosition)
        {
            this.helpToolTip = helpToolTip;
            this.helpToolTipPosition = helpToolTipPosition;
        }

        #endregion Constructors

        #region Internal

        internal void StartScaleAnimation(double beginTime)
        {
            var scaleTransform = new ScaleTransform();
            helpToolTip.RenderTransform = scaleTransform;

            // Grows from half size to full over 150 ms after the given delay in milliseconds.
            var doubleAnimation = new DoubleAnimation(0.5, 1, TimeSpan.FromMilliseconds(150))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut },
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };
            SetScaleTransformCenter(scaleTransform);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, doubleAnimation);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, doubleAnimation);
        }

        internal void StartOpacityShowAnimation(double beginTime)
        {
            var doubleAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(100))
            {
                EasingFunction = new BackEase { EasingMode = EasingMode.EaseOut },
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };

            helpToolTip.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
        }

        /// <summary>
        /// Enlarges to 1.2 in 100 ms on hover; leave shrinks back in 50 ms.
        /// </summary>
        internal void StartMouseEnterScaleAnimation()
        {
            var scaleTransform = new ScaleTransform();
            helpToolTip.RenderTransform = scaleTransform;

            var doubleAnimation = new DoubleAnimation(1, 1.2, TimeSpan.FromMilliseconds(100))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
            };
            SetScaleTransformCenter(scaleTransform);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, doubleAnimation);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, doubleAnimation);
        }

        internal void StartMouseLeaveScaleAnimation()
        {
            var scaleTransform = new ScaleTransform();
            helpToolTip.RenderTransform = scaleTransform;

            var doubleAnimation = new DoubleAnimation(1.2, 1, TimeSpan.FromMilliseconds(50))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn }
            };
            SetScaleTransformCenter(scaleTransform);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, doubleAnimation);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, doubleAnimation);
        }

        #endregion Internal

        #region Private

        /// <summary>
        /// The centre point is the pointer's position, so scaling keeps the tip fixed against the
        /// element.
        /// </summary>
        private void SetScaleTransformCenter(ScaleTransform trans)
        {
            switch (helpToolTipPosition)
            {
                case InteractiveHelpControlProperties.HelpToolTipPosition.BottomRight:
                case InteractiveHelpControlProperties.HelpToolTipPosition.TopRight:
                    trans.CenterX = HelpToolTip.CornMargin;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Right:
                    trans.CenterX = 0;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Left:
                    trans.CenterX = helpToolTip.ActualWidth - HelpToolTip.CornMargin;
                    break;

                default:
                    // Left-side positions: the pointer sits CornMargin + CornOverlayOffset in from
                    // the right edge.
                    trans.CenterX = helpToolTip.ActualWidth - HelpToolTip.CornMargin - HelpToolTip.CornOverlayOffset;
                    break;
            }

            switch (helpToolTipPosition)
            {
                case InteractiveHelpControlProperties.HelpToolTipPosition.BottomLeft:
                case InteractiveHelpControlProperties.HelpToolTipPosition.BottomRight:
                    trans.CenterY = 0;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Right:
                    // Matches the 30 px vertical offset used for side pointers in PositionToolTip.
                    trans.CenterY = HelpToolTip.CornMargin + 10;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Left:
                    trans.CenterY = HelpToolTip.CornMargin + 10;
                    break;

                default:
                    trans.CenterY = helpToolTip.ActualHeight;
                    break;
            }
        }

        #endregion Private
    }
}
