/*
 * Exposes help-enabled elements, each mapped to its tooltip text, width, number and position.
 */
using System.Collections.Generic;
using System.Windows;

namespace SeldeTec.InteractiveHelp
{
    public interface IInteractiveHelpContainer
    {
        Dictionary<FrameworkElement, InteractiveHelpControlProperties> InteractiveHelpElements { get; }
    }
}
