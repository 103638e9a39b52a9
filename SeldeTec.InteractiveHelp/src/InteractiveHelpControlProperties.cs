namespace SeldeTec.InteractiveHelp
{
	/// <summary>
	/// Tooltip settings for one control that has help.
	/// </summary>
	public class InteractiveHelpControlProperties
	{
	    public enum HelpToolTipPosition
		{
			BottomLeft,
			BottomRight,
			TopLeft,
			TopRight,
			Right,
            Left,
		}

		/// <summary>
		/// Basic description (the small one; tooltip)
		/// </summary>
		public string BasicDescription { get; set; }

		/// <summary>
		/// Full description (the one shown when the "Know more" button is clicked)
		/// </summary>
		public string DetailedDescription { get; set; }

		/// <summary>
		/// Header for the full description
		/// </summary>
		public string DetailedDescriptionHeader { get; set; }

		/// <summary>
		/// Maximum width of the tooltip for this control.
		/// </summary>
		public int ToolTipMaxWidth { get; set; }
		/// <summary>
		/// Number shown on this control's tooltip.
		/// </summary>
		public uint ToolTipNumber { get; set; }
		public HelpToolTipPosition ToolTipPosition { get; set; }
	}
}
