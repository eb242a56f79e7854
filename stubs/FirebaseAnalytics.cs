// Stand-in for Firebase Analytics: no analytics server here, so each event is written to the log
// with its parameters.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterItemName = "item_name";
        public const string EventPostScore = "post_score";

        public static void LogEvent(string name) => Debug.Log("Analytics event " + name);

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("Analytics event " + name + ": " + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)));
    }
}
