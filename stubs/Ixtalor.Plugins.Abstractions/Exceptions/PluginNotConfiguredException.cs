// Stand-in for the task-runner host's contract library: thrown when a task lacks a required
// variable.
namespace Ixtalor.Plugins.Abstractions.Exceptions;

public class PluginNotConfiguredException : Exception
{
    public PluginNotConfiguredException() : base("The plugin task is not configured.")
    {
    }
}
