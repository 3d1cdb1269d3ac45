// Plain stand-in of the host's plug-in API: dialog settings.

namespace PaintDotNet.IndirectUI;

public enum ControlInfoPropertyNames { DisplayName, DecimalPlaces, ShowHeaderLine, WindowTitle, WindowHelpContentType, WindowHelpContent }

public enum PropertyControlType { AngleChooser }

public enum WindowHelpContentType { PlainText }

public class ControlInfo
{
    /// <summary>
    /// Stub-only dictionary keyed "property.setting"; the host's ControlInfo has none.
    /// </summary>
    public Dictionary<string, object> Values { get; } = new();
    public void SetPropertyControlValue(object propertyName, ControlInfoPropertyNames name, object value) => Values[propertyName + "." + name] = value;
    public void SetPropertyControlType(object propertyName, PropertyControlType type) => Values[propertyName + ".ControlType"] = type;
}
