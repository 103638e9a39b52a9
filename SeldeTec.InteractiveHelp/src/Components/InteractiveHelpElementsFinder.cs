using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SeldeTec.InteractiveHelp.Components
{
    /// <summary>
    /// Walks a visual tree by hand through panels, content controls, pages, toolbar trays and
    /// borders; other container kinds are not descended into.
    /// </summary>
    internal class InteractiveHelpElementsFinder
    {
        #region Fields

        private Dictionary<FrameworkElement, InteractiveHelpControlProperties> elementsWithHelp;

        #endregion Fields

        #region Properties

        internal List<Page> PagesWithHelpToggler { get; private set; }

        #endregion Properties

        #region Internal

        /// <summary>
        /// Each call starts from empty results, so results from an earlier search never carry over.
        /// A null root yields an empty dictionary.
        /// </summary>
        internal Dictionary<FrameworkElement, InteractiveHelpControlProperties> Find(UIElement uiElement)
        {
            elementsWithHelp = new Dictionary<FrameworkElement, InteractiveHelpControlProperties>();

            PagesWithHelpToggler = new List<Page>();

            FindControlsWithHelp(uiElement);

            return elementsWithHelp;
        }

        #endregion Internal

        #region Private

        private void FindControlsWithHelp(UIElement uiElement)
        {
            if (uiElement == null)
            {
                return;
            }

            // A container contributes its own help entries and is still descended into, so nested
            // containers are collected too.
            var container = uiElement as IInteractiveHelpContainer;
            if (container != null &&
                container.InteractiveHelpElements != null)
            {
                AddAllControlsWithHelp(container);
            }

            var interactiveHelpHolder = uiElement as IInteractiveHelpContainerToggler;
            if (interactiveHelpHolder != null)
            {
                AddPageWithHelpToggler(interactiveHelpHolder);
            }

            var panel = uiElement as Panel;
            if (panel != null)
            {
                foreach (var child in panel.Children.Cast<object>())
                {
                    FindControlsWithHelp(child as UIElement);
                }
            }

            // A Page is also a ContentControl here, so the check below visits the same content a
            // second time.
            var contentControl = uiElement as ContentControl;
            if (contentControl != null)
            {
                FindControlsWithHelp(contentControl.Content as UIElement);
            }

            var page = uiElement as Page;
            if (page != null)
            {
                FindControlsWithHelp(page.Content as UIElement);
            }

            // A ToolBarTray keeps its toolbars outside any Children collection, so they are walked
            // explicitly.
            var toolBarTray = uiElement as ToolBarTray;
            if (toolBarTray != null)
            {
                foreach (var toolBar in toolBarTray.ToolBars)
                {
                    FindControlsWithHelp(toolBar);
                }
            }

            var border = uiElement as Border;
            if (border != null)
            {
                FindControlsWithHelp(border.Child);
            }
        }

        private void AddAllControlsWithHelp(IInteractiveHelpContainer container)
        {
            // Only elements that are visible and not fully transparent are kept. Dictionary.Add
            // throws if the same element is reached twice.
            foreach (var element in container.InteractiveHelpElements.Where(element => element.Key.IsVisible).Where(element => element.Key.Opacity > 0))
            {
                elementsWithHelp.Add(element.Key, element.Value);
            }
        }

        /// <summary>
        /// Togglers that are not Page instances are ignored.
        /// </summary>
        private void AddPageWithHelpToggler(IInteractiveHelpContainerToggler page)
        {
            var resultPage = page as Page;
            if (resultPage != null)
                PagesWithHelpToggler.Add(resultPage);
        }

        #endregion Private
    }
}
