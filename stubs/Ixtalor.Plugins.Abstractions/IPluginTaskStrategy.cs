// Stand-in for the task-runner host's contract library: the host runs the task's strategy with the
// task's variables and keeps the variables it returns for the next run.
namespace Ixtalor.Plugins.Abstractions;

public interface IPluginTaskStrategy
{
    Task<IDictionary<string, object>> Run(IDictionary<string, object> variables,
        IEnumerable<string> securedVariables, CancellationToken cancellationToken);
}
