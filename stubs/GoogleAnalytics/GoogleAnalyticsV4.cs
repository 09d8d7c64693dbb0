// Stand-in for the Google Analytics v4 plugin (GoogleAnalyticsV4, EventHitBuilder): the analytics
// server can't be reached, so each hit is built and printed on one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class EventHitBuilder
{
    private string _category;
    private string _action;
    private string _label;
    private long _value;
    private readonly SortedDictionary<int, float> _metrics = new SortedDictionary<int, float>();
    private readonly SortedDictionary<int, string> _dimensions = new SortedDictionary<int, string>();

    public EventHitBuilder SetEventCategory(string category)
    {
        _category = category;
        return this;
    }

    public EventHitBuilder SetEventAction(string action)
    {
        _action = action;
        return this;
    }

    public EventHitBuilder SetEventLabel(string label)
    {
        _label = label;
        return this;
    }

    public EventHitBuilder SetEventValue(long value)
    {
        _value = value;
        return this;
    }

    public EventHitBuilder SetCustomMetric(int index, float value)
    {
        _metrics[index] = value;
        return this;
    }

    public EventHitBuilder SetCustomDimension(int index, string value)
    {
        _dimensions[index] = value;
        return this;
    }

    internal string BuildHit()
    {
        var line = new StringBuilder("event category=" + _category + " action=" + _action + " label=" + _label
            + " value=" + _value);
        foreach (var metric in _metrics)
        {
            line.Append(" cm" + metric.Key + "=" + metric.Value.ToString(CultureInfo.InvariantCulture));
        }
        foreach (var dimension in _dimensions)
        {
            line.Append(" cd" + dimension.Key + "=" + dimension.Value);
        }
        return line.ToString();
    }
}

public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    // The game creates the tracker once, so it is kept across scene loads.
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Send(builder.BuildHit());
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action)
            .SetEventLabel(label).SetEventValue(value));
    }

    public void LogItem(string transactionId, string name, string sku, string category, double price, long quantity)
    {
        Send("item transaction=" + transactionId + " name=" + name + " sku=" + sku + " category=" + category
            + " price=" + price.ToString(CultureInfo.InvariantCulture) + " quantity=" + quantity);
    }

    public void LogTransaction(string transactionId, string affiliation, double revenue, double tax, double shipping)
    {
        Send("transaction id=" + transactionId + " affiliation=" + affiliation
            + " revenue=" + revenue.ToString(CultureInfo.InvariantCulture)
            + " tax=" + tax.ToString(CultureInfo.InvariantCulture)
            + " shipping=" + shipping.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Unlike the plugin, which sends each hit over the network to the analytics service, every hit
    /// ends here as one console line, written at once.
    /// </summary>
    private static void Send(string hit)
    {
        Console.WriteLine("[Analytics] " + hit);
    }
}
