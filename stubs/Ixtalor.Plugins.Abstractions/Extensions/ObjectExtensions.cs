// Stand-in for the task-runner host's contract library: converts the task's variables to and from
// objects through JObject, so names match in any casing and numbers may arrive as strings.
using Newtonsoft.Json.Linq;

namespace Ixtalor.Plugins.Abstractions.Extensions;

public static class ObjectExtensions
{
    public static T ToObject<T>(this IDictionary<string, object> variables)
        => JObject.FromObject(variables).ToObject<T>()!;

    public static IDictionary<string, object> ToDictionary(this object value)
        => JObject.FromObject(value).ToObject<Dictionary<string, object>>()!;
}
