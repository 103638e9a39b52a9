/*
 * A device record for a software update: it extends BaseDeviceInfo with the update software, a
 * pass/fail result, any exception and a stored completion time returned as Updated. A new record
 * takes identity and current software at construction and is stamped with the local creation time,
 * and SwUpdateFinished later records the outcome.
 */
using System;

namespace SeldeTec.DeviceConnection.Model
{
    public class SwUpdate : BaseDeviceInfo
    {
        private DateTime updated;

        /// <summary>
        /// Copies references rather than cloning the nested data objects; a null argument leaves
        /// every field at its default, including null Software, Warranty and Vid.
        /// </summary>
        public SwUpdate(SwUpdate old)
        {
            if (old != null)
            {
                ProductType = old.ProductType;
                ProductCode = old.ProductCode;
                ProductName = old.ProductName;
                Imei = old.Imei;
                Warranty = old.Warranty;
                Vid = old.Vid;
                Created = old.Created;
                Cancelled = old.Cancelled;
                // This passes through the normalising setter, so an old value that was never set
                // (null) becomes "-".
                AdditionalInfo = old.AdditionalInfo;
                Software = old.Software;
                updated = old.Updated;
                Exception = old.Exception;
                Update = old.Update;
                Passed = old.Passed;
            }
        }

        public SwUpdate(string productType, string productCode, string productName, string imei, SoftwareData software, SoftwareData update)
        {
            Cancelled = false;
            ProductType = productType;
            ProductCode = productCode;
            ProductName = productName;
            Warranty = new WarrantyData();
            Vid = new VidData();
            Software = software;
            Imei = imei;
            Created = DateTime.Now;
            AdditionalInfo = "-";
            Update = update;
        }

        /// <summary>
        /// Identity strings stay null, but both software slots get fresh NotChecked data.
        /// </summary>
        public SwUpdate()
            : this(null, null, null, null, new SoftwareData(), new SoftwareData())
        {
        }

        public bool Passed
        {
            get;
            private set;
        }

        /// <summary>
        /// Stays at DateTime's default until SwUpdateFinished runs or a copy brings over a value.
        /// </summary>
        public override DateTime Updated
        {
            get
            {
                return updated;
            }
        }

        public Exception Exception
        {
            get;
            private set;
        }

        public SoftwareData Update
        {
            get;
            private set;
        }

        public void SwUpdateFinished(bool passed, bool cancelled, Exception ex)
        {
            SwUpdateFinished(passed, cancelled, ex, DateTime.Now);
        }

        /// <summary>
        /// Replaces Passed, Cancelled and Exception together, and a caller-given time lets a stored
        /// outcome keep its original timestamp.
        /// </summary>
        public void SwUpdateFinished(bool passed, bool cancelled, Exception ex, DateTime when)
        {
            updated = when;
            Passed = passed;
            Cancelled = cancelled;
            Exception = ex;
        }
    }
}
