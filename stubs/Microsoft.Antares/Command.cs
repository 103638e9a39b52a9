// Stand-in for the Antares command framework (see ActionContext.cs).
namespace Microsoft.Antares.Command
{
    using System.Threading;

    /// <summary>A unit of work that an IActionContext runs.</summary>
    public abstract class Command
    {
        protected internal CancellationToken CancellationToken { get; internal set; }

        internal abstract void Run();
    }

    /// <summary>A command whose ExecuteCore gives a result.</summary>
    public abstract class Command<T> : Command
    {
        public T Result { get; private set; }

        protected abstract T ExecuteCore();

        internal override void Run()
        {
            this.Result = this.ExecuteCore();
        }
    }
}
