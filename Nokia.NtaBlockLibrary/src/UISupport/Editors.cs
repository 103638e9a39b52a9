using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// A drop-down of check boxes, one for each flag of a [Flags] enum.
    /// </summary>
    public class FlagEnumUIEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null || value == null)
            {
                return value;
            }

            Type type = value.GetType();
            ulong current = Convert.ToUInt64(value);
            var list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None };
            foreach (object flag in Enum.GetValues(type).Cast<object>().Where(f => Convert.ToUInt64(f) != 0))
            {
                ulong bits = Convert.ToUInt64(flag);
                list.Items.Add(flag, (current & bits) == bits);
            }

            service.DropDownControl(list);
            ulong result = list.CheckedItems.Cast<object>().Aggregate(0UL, (all, flag) => all | Convert.ToUInt64(flag));
            return Enum.ToObject(type, result);
        }
    }

    /// <summary>
    /// Gives Size the length of the raw data that a calibration point last showed.
    /// </summary>
    public class DataLengthEditor : UITypeEditor
    {
        /// <summary>
        /// The raw-data length, set by ProximityCalibrationPoint.RefRawValue.
        /// </summary>
        public static ushort dataArrayCount;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return dataArrayCount;
        }
    }

    /// <summary>
    /// Marks a route name longer than 16 characters in red.
    /// </summary>
    public class RouteNameEditor : UITypeEditor
    {
        public const int MaxLength = 16;

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            var name = e.Value as string;
            using (Brush brush = new SolidBrush(name != null && name.Length > MaxLength ? Color.Red : Color.Transparent))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }
    }
}
