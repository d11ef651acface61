using System.Collections.Generic;
using DevToDev.Analytics;
using UnityEngine;

/// <summary>
/// Sends the game's analytics events to DevToDev as custom events.
/// </summary>
public class DevToDevAnalyticsSystem : MonoSingleton<DevToDevAnalyticsSystem>
{
    /// <summary>
    /// Logs every event sent, with its parameters.
    /// </summary>
    public bool LogEnable { get; set; }

    /// <summary>
    /// Parameters may be strings, whole numbers, floats or bools; other values are sent as text.
    /// </summary>
    public void CustomEvent(string eventName, Dictionary<string, object> parameters)
    {
        DTDCustomEventParameters eventParameters = new DTDCustomEventParameters();
        foreach (KeyValuePair<string, object> parameter in parameters)
        {
            object value = parameter.Value;
            if (value is bool)
            {
                eventParameters.Add(parameter.Key, (bool) value);
            }
            else if (value is int || value is long)
            {
                eventParameters.Add(parameter.Key, System.Convert.ToInt64(value));
            }
            else if (value is float || value is double)
            {
                eventParameters.Add(parameter.Key, System.Convert.ToDouble(value));
            }
            else
            {
                eventParameters.Add(parameter.Key, value == null ? string.Empty : value.ToString());
            }
        }

        DTDAnalytics.CustomEvent(eventName, eventParameters);

        if (LogEnable)
        {
            Debug.Log("DevToDev event " + eventName + ": " + string.Join(", ", FormatParameters(parameters)));
        }
    }

    private static IEnumerable<string> FormatParameters(Dictionary<string, object> parameters)
    {
        foreach (KeyValuePair<string, object> parameter in parameters)
        {
            yield return parameter.Key + "=" + parameter.Value;
        }
    }
}
