namespace SeldeTec.Logics.Common
{
    using System;

    /// <summary>
    /// A logic part of the program: built by LogicController, initialized once, disposed at the end.
    /// </summary>
    public interface ILogic : IDisposable
    {
        void Initialize();
    }
}
