// Stand-in for the connectivity layer's warranty record of a phone (see Connectivity.cs).
namespace SeldeTec.Connectivity
{
    using System;

    public class WarrantyInfo
    {
        public enum WarrantyStateType
        {
            NotChecked,
            NotValid,
            Valid,
            OutOfWarranty
        }

        public enum VidStateType
        {
            NotChecked,
            NotValid,
            Valid
        }

        public WarrantyStateType WarrantyState { get; private set; }

        public VidStateType VidState { get; private set; }

        public Exception WarrantyException { get; private set; }

        public Exception VidException { get; private set; }

        public string WarrantyLocation { get; private set; }

        public string TiaId { get; internal set; }

        public string ActivationDate { get; internal set; }

        public void SetWarranty(WarrantyStateType state, Exception exception, string location)
        {
            this.WarrantyState = state;
            this.WarrantyException = exception;
            this.WarrantyLocation = location;
        }

        public void SetVid(VidStateType state, Exception exception)
        {
            this.VidState = state;
            this.VidException = exception;
        }

        public bool IsVidValid()
        {
            return this.VidState == VidStateType.Valid;
        }
    }
}
