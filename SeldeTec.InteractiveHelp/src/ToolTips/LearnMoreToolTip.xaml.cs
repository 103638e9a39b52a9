/*
 * Code-behind for a XAML-defined tooltip; construction only loads its markup.
 */
using System.Windows.Controls;


namespace SeldeTec.InteractiveHelp.ToolTips
{

    public sealed partial class LearnMoreToolTip
    {
        public LearnMoreToolTip()
        {            
            InitializeComponent();
        }
    }
}
