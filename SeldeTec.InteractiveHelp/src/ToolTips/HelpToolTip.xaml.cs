using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldeTec.InteractiveHelp.ToolTips.Animators;

namespace SeldeTec.InteractiveHelp.ToolTips
{
    /// <summary>
    ///     Interaction logic for HelpToolTip.xaml
    /// </summary>
    public sealed partial class HelpToolTip
    {
        #region Fields

        internal const int CornOverlayOffset = 5;
        internal const int CornMargin = 20;
        private readonly InteractiveHelpControlProperties properties;
        private readonly Panel panel;
        private readonly FrameworkElement element;
        private readonly HelpToolTipAnimator helpToolTipAnimator;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The animator is created before InitializeComponent; it only stores references, so the
        /// named parts are not needed yet.
        /// </summary>
        public HelpToolTip(Panel panel, FrameworkElement element, InteractiveHelpControlProperties properties)
        {
            this.panel = panel;
            this.element = element;
            this.properties = properties;
            helpToolTipAnimator = new HelpToolTipAnimator(this, properties.ToolTipPosition);
            InitializeComponent();
            InitializeToolTip();
            // Starts invisible, so Show must be called to fade it in. The internal constructor
            // does not set this.
            Opacity = 0;
        }

        internal HelpToolTip(Panel panel, FrameworkElement element, InteractiveHelpControlProperties properties, HelpToolTipAnimator animator)
        {
            this.panel = panel;
            this.element = element;
            this.properties = properties;
            helpToolTipAnimator = animator;
            InitializeComponent();
            InitializeToolTip();
        }

        #endregion Constructors

        #region Initialize

        private void InitializeToolTip()
        {
            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Left;
            MouseEnter += OnMouseEnter;
            MouseLeave += OnMouseLeave;

            SetToolTipText();
            ShowKnowMoreButton();
            ShowNumerator();
            ShowDockCorn();

            // Positioning waits for Loaded because it needs ActualWidth and ActualHeight, which
            // are 0 before layout.
            Loaded += (sender, args) =>
            {
                PositionToolTip();
            };
        }

        private void SetToolTipText()
        {
            ToolTipText.Text = properties.BasicDescription;
            // A zero or negative maximum width leaves the text width unconstrained.
            if (properties.ToolTipMaxWidth > 0)
            {
                ToolTipText.MaxWidth = properties.ToolTipMaxWidth;
            }
        }

        private void ShowKnowMoreButton()
        {
            if (!string.IsNullOrEmpty(properties.DetailedDescription))
            {
                KnowMoreButton.Visibility = Visibility.Visible;
            }
        }

        private void ShowNumerator()
        {
            // Numbers of 0 or less hide the numbered circle.
            if (properties.ToolTipNumber > 0)
            {
                ToolTipNumerator.Visibility = Visibility.Visible;
                ToolTipNumeratorTextBox.Text = properties.ToolTipNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The pointer sits on the side facing the element, so it is opposite the tooltip position:
        /// BottomRight gets a top-left pointer.
        /// </summary>
        private void ShowDockCorn()
        {
            TopLeftDockCorn.Visibility = properties.ToolTipPosition == InteractiveHelpControlProperties.HelpToolTipPosition.BottomRight ? Visibility.Visible : Visibility.Collapsed;
            TopRightDockCorn.Visibility = properties.ToolTipPosition == InteractiveHelpControlProperties.HelpToolTipPosition.BottomLeft ? Visibility.Visible : Visibility.Collapsed;
            BottomLeftDockCorn.Visibility = properties.ToolTipPosition == InteractiveHelpControlProperties.HelpToolTipPosition.TopRight ? Visibility.Visible : Visibility.Collapsed;
            BottomRightDockCorn.Visibility = properties.ToolTipPosition == InteractiveHelpControlProperties.HelpToolTipPosition.TopLeft ? Visibility.Visible : Visibility.Collapsed;
            LeftDockCorn.Visibility = properties.ToolTipPosition == InteractiveHelpControlProperties.HelpToolTipPosition.Right ? Visibility.Visible : Visibility.Collapsed;
            RightDockCorn.Visibility = properties.ToolTipPosition == InteractiveHelpControlProperties.HelpToolTipPosition.Left ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Places the tooltip through its Margin, so the panel must honour top/left-aligned
        /// margins, as a Grid does.
        /// </summary>
        private void PositionToolTip()
        {
            var elementPosition = element.TransformToAncestor(panel).Transform(new Point(0, 0));

            // Horizontal anchor is the element's centre. With a left position the tooltip's right
            // edge lands CornMargin past it, keeping the pointer over the centre.
            double tooltipLeftPosition = elementPosition.X + element.ActualWidth/2;

            switch (properties.ToolTipPosition)
            {
                case InteractiveHelpControlProperties.HelpToolTipPosition.BottomLeft:
                case InteractiveHelpControlProperties.HelpToolTipPosition.TopLeft:
                    tooltipLeftPosition -= ActualWidth;
                    tooltipLeftPosition += CornMargin;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Right:
                    // Right: starts at the element's right edge, overlapping it by
                    // CornOverlayOffset (5 px) so the pointer touches it.
                    tooltipLeftPosition += element.ActualWidth/2 - CornOverlayOffset;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Left:
                    tooltipLeftPosition += -ActualWidth - element.ActualWidth/2 + CornOverlayOffset;
                    break;

                default:
                    tooltipLeftPosition -= CornMargin;
                    break;
            }

            // Set the tooltip's top position
            var tooltipTopPosition = elementPosition.Y;
            switch (properties.ToolTipPosition)
            {
                case InteractiveHelpControlProperties.HelpToolTipPosition.TopLeft:
                case InteractiveHelpControlProperties.HelpToolTipPosition.TopRight:
                    // Top positions: the tooltip's bottom rests 5 px below the element's top,
                    // overlapping slightly.
                    tooltipTopPosition -= ActualHeight - CornOverlayOffset;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Right:
                    // CornMargin + 10 = 30 places the side pointer, drawn at y 15 to 25 in the
                    // row, against the element's vertical centre.
                    tooltipTopPosition += element.ActualHeight/2 - CornMargin - 10;
                    break;

                case InteractiveHelpControlProperties.HelpToolTipPosition.Left:
                    tooltipTopPosition += element.ActualHeight/2 - CornMargin - 10;
                    break;

                default:
                    // Bottom positions, the default: the tooltip starts 5 px above the element's
                    // bottom edge.
                    tooltipTopPosition += element.ActualHeight - CornOverlayOffset;
                    break;
            }

            Margin = new Thickness(tooltipLeftPosition, tooltipTopPosition, 0, 0);
        }

        #endregion Initialize

        #region Internal

        /// <summary>
        /// beginTime is in milliseconds and lets callers stagger several tooltips.
        /// </summary>
        public void Show(double beginTime)
        {
            helpToolTipAnimator.StartScaleAnimation(beginTime);
            helpToolTipAnimator.StartOpacityShowAnimation(beginTime);
        }

        #endregion Internal

        #region Mouse Events

        private void OnMouseEnter(object sender, MouseEventArgs mouseEventArgs)
        {
            if (!IsVisible)
            {
                return;
            }

            // Removing and re-adding moves the tooltip last in Children, so it draws above
            // overlapping tooltips.
            panel.Children.Remove(this);
            panel.Children.Add(this);

            helpToolTipAnimator.StartMouseEnterScaleAnimation();
        }

        private void OnMouseLeave(object sender, MouseEventArgs mouseEventArgs)
        {
            if (!IsVisible)
            {
                return;
            }
            helpToolTipAnimator.StartMouseLeaveScaleAnimation();
        }

        #endregion
    }
}
