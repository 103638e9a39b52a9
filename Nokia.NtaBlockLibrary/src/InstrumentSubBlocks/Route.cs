/*
 * Names an instrument route: a single settable string, reported as the Route extension type and
 * edited in the property grid through RouteNameEditor.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]
    public class Route : InstrumentExtension
    {
        #region Constructor

        public Route() 
        {}

        public Route(string name)
        {
            this.Name = name;
        }

        #endregion

        #region Property

        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Route; }
        }

        private string name;
        
        /// <summary>
        /// if RouteName exceeds 16 chars highlight red
        /// </summary>
        [PropertyOrder(1)]
        [Description("RouteName should be 16 characters,If it exceeds 16 char it might be affected in online mode \n\r Red mark indicates that RouteName exceded 16 chars.")]
        [Editor(typeof(RouteNameEditor),typeof(UITypeEditor))]
        public string Name
        {
            get { return name; }
            // The setter stores any string, including null or one longer than 16 characters; the
            // 16-character limit is not enforced here.
            set
            {
                name = value;
            }
        }

        #endregion       
    }
}
