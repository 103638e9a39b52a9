namespace SeldeTec.Application
{
    using System;

    using SeldeTec.Logics.Common;

    /// <summary>
    /// A logic part with nothing to set up or release beyond what its subclass adds.
    /// </summary>
    public abstract class LogicBase : ILogic, IDisposable
    {
        public virtual void Initialize()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
