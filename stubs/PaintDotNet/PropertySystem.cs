// Plain stand-in of the host's plug-in API: properties.

namespace PaintDotNet.PropertySystem;

public class Property(object name, object value)
{
    public string Name { get; } = name.ToString();
    /// <summary>
    /// Stores any value unchecked; the host's properties validate new values.
    /// </summary>
    public object Value { get; set; } = value;
}

public class DoubleProperty(object name, double defaultValue, double minValue, double maxValue) : Property(name, defaultValue)
{
    public double MinValue { get; } = minValue;
    public double MaxValue { get; } = maxValue;
}

public class PropertyCollection(IEnumerable<Property> properties) : List<Property>(properties)
{
    public Property this[object name] => this.Single(property => property.Name == name.ToString());
}
