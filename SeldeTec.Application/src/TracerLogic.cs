namespace SeldeTec.Application
{
    using System;

    /// <summary>
    /// Turns extended (detailed) traces on and off for the parts that listen.
    /// </summary>
    public class TracerLogic : LogicBase
    {
        public event EventHandler<bool> EnableExtendedTraces;

        public void SetExtendedTraces(bool enable)
        {
            var handler = this.EnableExtendedTraces;
            if (handler != null)
            {
                handler(this, enable);
            }
        }
    }
}
