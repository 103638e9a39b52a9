// STAND-IN for the Antares command framework and the client of its software-repository web
// service (outside code that can't be had here). Commands run in an ActionContext, which fills
// their [Dependency] fields first. The repository is a local folder, named by the appSetting
// "SoftwareRepositoryFolder" or given to the constructor, laid out as
// <folder>/<product line>/<product type>/<package type>/<version>/<files>.
namespace Microsoft.Antares
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    using Microsoft.Antares.Command;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DependencyAttribute : Attribute
    {
    }

    public interface IActionContext
    {
        void Execute(Command.Command command, CancellationToken cancellationToken);
    }

    public class ActionContext : IActionContext
    {
        private readonly object[] services;

        public ActionContext()
            : this(ConfigurationManager.AppSettings["SoftwareRepositoryFolder"])
        {
        }

        public ActionContext(string repositoryFolder)
        {
            this.services = new object[] { this, new SoftwareRepository.Repository(repositoryFolder) };
        }

        public void Execute(Command.Command command, CancellationToken cancellationToken)
        {
            const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var field in command.GetType().GetFields(Fields).Where(f => f.IsDefined(typeof(DependencyAttribute), false)))
            {
                field.SetValue(command, this.services.First(field.FieldType.IsInstanceOfType));
            }

            command.CancellationToken = cancellationToken;
            command.Run();
        }
    }
}
