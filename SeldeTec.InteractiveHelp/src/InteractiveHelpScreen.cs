/*
 * Shows and hides an interactive help layer over a panel. Show asks the finder for help-enabled
 * elements under the root container and covers the panel with an overlay that leaves those
 * elements undimmed. It then adds a privacy-policy link and a keys-and-parts icon, switches
 * toggler pages into help mode, creates one tooltip per element and reveals them after the overlay
 * animation. Hide undoes each piece and clears IsVisible, which Toggle and Remove read to decide
 * what to do. Clicking the icon fades in a diagram over a gray backdrop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CommonLocalization;
using SeldeTec.InteractiveHelp.Animators;
using SeldeTec.InteractiveHelp.Components;
using SeldeTec.InteractiveHelp.ToolTips;
using SeldeTec.InteractiveHelp.Properties;

namespace SeldeTec.InteractiveHelp
{
    public class InteractiveHelpScreen
    {
        public InteractiveHelpScreen(Panel displayPanel) : this(displayPanel, displayPanel)
        {
        }

        public InteractiveHelpScreen(Panel displayPanel, UIElement rootInteractiveHelpContainer) : this(displayPanel, rootInteractiveHelpContainer,
                  new InteractiveHelpElementsFinder(), new InteractiveHelpScreenAnimator(), new KnowMoreDisplayer(displayPanel))
        {
        }

        /// <summary>
        /// Collaborators are passed in here, and the public constructors supply default ones. A
        /// click on the overlay or any size change of the panel closes the screen, because the
        /// holes and tooltips are laid out from sizes measured at Show.
        /// </summary>
        internal InteractiveHelpScreen(Panel displayPanel, UIElement rootInteractiveHelpContainer,
         InteractiveHelpElementsFinder interactiveHelpElementsFinder, InteractiveHelpScreenAnimator animator,
            KnowMoreDisplayer knowMoreDisplayer)
        {
            this.displayPanel = displayPanel;
            this.rootInteractiveHelpContainer = rootInteractiveHelpContainer;
            this.interactiveHelpElementsFinder = interactiveHelpElementsFinder;
            this.animator = animator;
            this.knowMoreDisplayer = knowMoreDisplayer;

            this.overlayRect = new OverlayRect(displayPanel);
            this.overlayRect.MouseClicked += (sender, args) => this.Remove();

            this.displayPanel.SizeChanged += (sender, args) => this.Remove();
        }

        public bool IsVisible { get; private set; }
        public void Toggle()
        {
            if (!this.IsVisible)
            {
                this.Show();
            }
            else
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Unlike Hide, this does nothing when the screen is not shown, which makes it suitable as
        /// the click and resize handler.
        /// </summary>
        public void Remove()
        {
            if (this.IsVisible)
            {
                this.Hide();
            }
        }
        private void Show()
        {
            var elementsWithHelp = this.interactiveHelpElementsFinder.Find(this.rootInteractiveHelpContainer);

            this.CreateOverlayRect(elementsWithHelp);
            CreateAdditionalItems();
            // This is set before the early return. With no help elements, the overlay and extra
            // items are still shown, but with no holes, no tooltips and no opening animation.
            this.IsVisible = true;

            if (elementsWithHelp.Count == 0)
            {
                return;
            }

            this.CreateToolTips(elementsWithHelp);

            this.StartInitialAnimation();
        }

        /// <summary>
        /// An 80-wide panel aligned to the bottom-right holds the privacy link above the
        /// keys-and-parts icon. It is added to the display panel before it is filled.
        /// </summary>
        private void CreateAdditionalItems()
        {
            additionalItemsPanel = new StackPanel()
            {
                Width = 80,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom
            };
            AddChildToDisplayPanel(additionalItemsPanel);
            CreatePolicyPrivacyLink(additionalItemsPanel);
            CreateKeyAndPartsImg(additionalItemsPanel);
            CreateFakeImageItems();
        }

        private void RemoveAdditionalItems()
        {
            RemovePolicyPrivacyLink(additionalItemsPanel);
            RemoveKeyAndPartsImg(additionalItemsPanel);
            RemoveChildFromDisplayPanel(additionalItemsPanel);
            RemoveFakeImageItems();
        }

        /// <summary>
        /// Public and unguarded: unlike Remove, it runs every removal whether or not the screen is
        /// shown.
        /// </summary>
        public void Hide()
        {
            this.RemoveKnowMoreScreen();
            this.RemoveOverlayRect();
            this.RemoveToolTips();
            this.RemoveAdditionalItems();
            this.IsVisible = false;
        }

        private void CreateOverlayRect(Dictionary<FrameworkElement, InteractiveHelpControlProperties> elementsWithHelp)
        {
            this.overlayRect.Show(elementsWithHelp.Keys);
        }

        private void RemoveOverlayRect()
        {
            this.overlayRect.Remove();
        }

        private void CreateToolTips(Dictionary<FrameworkElement, InteractiveHelpControlProperties> elementsWithHelp)
        {
            // Tooltips from an earlier Show are cleared before a fresh collection is built. One
            // tooltip is created per dictionary entry, in enumeration order.
            this.RemoveToolTips();
            this.toolTips = new Collection<HelpToolTip>();
            foreach (var elementWithHelp in elementsWithHelp)
            {
                var toolTip = CreateHelpTooltip(elementWithHelp.Key, elementWithHelp.Value);
                this.toolTips.Add(toolTip);

                this.AddChildToDisplayPanel(toolTip);
            }
        }

        private void RemoveToolTips()
        {
            // The collection is null until the first CreateToolTips, and it is kept after its
            // tooltips leave the panel.
            if (this.toolTips == null)
            {
                return;
            }

            foreach (var toolTip in this.toolTips)
            {
                RemoveChildFromDisplayPanel(toolTip);
            }
        }

        private void StartInitialAnimation()
        {
            // Tooltips appear only after the overlay's show animation completes. Each gets a delay
            // 100 greater than the one before, so the first three get 0, 100 and 200.
            this.animator.StartOverlayRectShowAnimation(this.overlayRect, (sender, args) =>
            {
                var delay = 0;
                foreach (var toolTip in this.toolTips)
                {
                    toolTip.Show(delay);
                    delay += 100;
                }
            });
        }

        private HelpToolTip CreateHelpTooltip(FrameworkElement control, InteractiveHelpControlProperties properties)
        {
            var helpToolTip = new HelpToolTip(this.displayPanel, control, properties);

            // The know-more button gets a handler only when there is detailed text. The displayer
            // then receives the overlay, the description and its header.
            if (!String.IsNullOrEmpty(properties.DetailedDescription))
            {
                helpToolTip.KnowMoreButton.Click += (sender, args) => this.knowMoreDisplayer.Show(this.overlayRect, properties.DetailedDescription, properties.DetailedDescriptionHeader);
            }

            return helpToolTip;
        }

        private void RemoveKnowMoreScreen()
        {
            this.knowMoreDisplayer.Remove();
        }

        private void AddChildToDisplayPanel(UIElement child)
        {
            AddChildToParent(displayPanel, child);
        }

        /// <summary>
        /// Exceptions of these two types are swallowed, including ArgumentNullException, which
        /// derives from ArgumentException, so callers never see a failed add.
        /// </summary>
        private void AddChildToParent(Panel parent, UIElement child)
        {
            try
            {
                parent.Children.Add(child);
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
            RemoveChildFromParent(displayPanel, child);
        }

        private void RemoveChildFromParent(Panel parent, UIElement child)
        {
            // This check is needed because the privacy link and icon live in additionalItemsPanel,
            // which stays null until the first Show.
            if (parent == null)
                return;

            try
            {
                parent.Children.Remove(child);
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        private void CreatePolicyPrivacyLink(Panel parent)
        {
            privacyPolicy = new TextBlock
            {
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                TextAlignment = TextAlignment.Center,
                Opacity = 1,
                IsEnabled = true,
                Visibility = Visibility.Visible,
                TextWrapping = TextWrapping.Wrap,
                Background = new SolidColorBrush(Color.FromArgb(153, 255, 255, 255)),
                Margin = new Thickness(0,0,0,2),
            };

            // A hyperlink inside a plain TextBlock has no navigation host, so RequestNavigate is
            // handled here to open the URI.
            privacyPolicyHyperlink = new Hyperlink();
            privacyPolicyHyperlink.Inlines.Add(LocalizationManager.GetTranslation("PrivacyPolicy"));
            privacyPolicyHyperlink.NavigateUri = new Uri(Resources.PrivacyPolicyAddress);
            privacyPolicyHyperlink.RequestNavigate += HyperlinkRequestNavigate;
            privacyPolicy.Inlines.Clear();
            privacyPolicy.Inlines.Add(privacyPolicyHyperlink);
            AddChildToParent(parent, privacyPolicy);
        }

        private void RemovePolicyPrivacyLink(Panel parent)
        {
            RemoveChildFromParent(parent, privacyPolicy);
        }

        private void HyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The absolute URI is passed to the operating system through Process.Start, and
            // marking the event handled stops it from routing further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void CreateKeyAndPartsImg(Panel parent)
        {
            keysAndPartsIcon = new KeysAndPartsIcon();
            keysAndPartsIcon.TipButton.Click += (s, e) => KeysAndPartsOnClick();
            AddChildToParent(parent, keysAndPartsIcon);
            // This is a second full-panel black rectangle from the overlay factory, and it starts
            // invisible. It is added to the panel only when the icon is clicked, and a mouse-up on
            // it closes the whole help screen.
            grayRectangle = overlayRect.CreateOverlayRect();
            grayRectangle.Opacity = 0;
            grayRectangle.MouseUp += (sender, args) => this.Remove();
        }

        private void CreateFakeImageItems()
        {
            // The finder's page list may be null. Each page implementing the toggler interface is
            // switched into help mode, and RemoveFakeImageItems switches the same pages back.
            if (interactiveHelpElementsFinder.PagesWithHelpToggler == null)
                return;
            foreach (Page page in this.interactiveHelpElementsFinder.PagesWithHelpToggler)
            {
                var pageWithHelpToggler = page as IInteractiveHelpContainerToggler;
                if (pageWithHelpToggler != null)
                {
                    pageWithHelpToggler.HelpModeOn();
                }
            }
        }

        private void RemoveKeyAndPartsImg(Panel parent)
        {
            RemoveChildFromParent(parent, keysAndPartsIcon); 
            // The diagram window and gray backdrop were added to the display panel, not the stack
            // panel, so they are removed from there.
            RemoveChildFromDisplayPanel(keysAndPartsWindow);
            RemoveChildFromDisplayPanel(grayRectangle);
        }

        private void RemoveFakeImageItems()
        {
            if (interactiveHelpElementsFinder.PagesWithHelpToggler == null)
                return;
            foreach(Page page in this.interactiveHelpElementsFinder.PagesWithHelpToggler)
            {
                var pageWithHelpToggler = page as IInteractiveHelpContainerToggler;
                if (pageWithHelpToggler != null)
                {
                    pageWithHelpToggler.HelpModeOff();
                }
            }
        }

        private void KeysAndPartsOnClick()
        {
            // A new window is built on every click. Both fades last 1500 ms with a back-ease out,
            // which overshoots its target before settling: the backdrop heads to 0.7 opacity and
            // the window to 1.
            keysAndPartsWindow = new KeysAndPartsToolTip();
            var diagramAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(1500))
            {
                EasingFunction =
                    new BackEase
                    {
                        EasingMode = EasingMode.EaseOut,
                    }
            };

            var backdropAnimation = new DoubleAnimation(0, 0.7, TimeSpan.FromMilliseconds(1500))
            {
                EasingFunction =
                    new BackEase
                    {
                        EasingMode = EasingMode.EaseOut,
                    }
            };

            // The animations start before the elements are added. They run on the elements
            // themselves and hold their final values once done.
            grayRectangle.BeginAnimation(UIElement.OpacityProperty, backdropAnimation);
            keysAndPartsWindow.BeginAnimation(UIElement.OpacityProperty, diagramAnimation);

            AddChildToDisplayPanel(grayRectangle);
            AddChildToDisplayPanel(keysAndPartsWindow);
        }

        private readonly Panel displayPanel;
        private readonly UIElement rootInteractiveHelpContainer;
        private readonly OverlayRect overlayRect;
        private readonly InteractiveHelpElementsFinder interactiveHelpElementsFinder;
        private readonly InteractiveHelpScreenAnimator animator;
        private readonly KnowMoreDisplayer knowMoreDisplayer;

        /// <summary>
        /// These are created during Show by CreateAdditionalItems and its helpers, so they are null
        /// before the first Show.
        /// </summary>
        private StackPanel additionalItemsPanel;
        private TextBlock privacyPolicy;
        private UIElement grayRectangle;
        private KeysAndPartsIcon keysAndPartsIcon;
        private KeysAndPartsToolTip keysAndPartsWindow;
        private Hyperlink privacyPolicyHyperlink;
        private ICollection<HelpToolTip> toolTips;
    }
}
