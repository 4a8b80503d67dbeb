/*
 * Wraps Newtonsoft's DeserializeObject, and the ! only hides nullable warnings without checking
 * anything.
 */
using Newtonsoft.Json;

namespace Quavilor.Shared.Apps.Tools
{
    public static class JsonSerializer
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json)!;
        }
    }
}
