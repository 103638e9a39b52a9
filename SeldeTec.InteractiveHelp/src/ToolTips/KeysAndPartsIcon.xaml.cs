using System.Windows.Controls;

namespace SeldeTec.InteractiveHelp.ToolTips
{
    /// <summary>
    ///     Interaction logic for KeysAndPartsIcon.xaml
    /// </summary>
    public sealed partial class KeysAndPartsIcon
    {
        #region Constructors

        /// <summary>
        /// Shows a 24x24 "?" button defined in the XAML.
        /// </summary>
        public KeysAndPartsIcon()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
