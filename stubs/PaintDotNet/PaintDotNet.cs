// Plain stand-in of the host paint program's plug-in API: the members the plug-in calls, and entry points
// for a host. Only EdgeDetectEffect does real work.
using System.Drawing;

namespace PaintDotNet;

public interface IPluginSupportInfo
{
    string Author { get; }
    string Copyright { get; }
    string DisplayName { get; }
    Version Version { get; }
    Uri WebsiteUri { get; }
}

public class PluginSupportInfoAttribute(Type type) : Attribute
{
    public Type Type { get; } = type;
    public string DisplayName { get; set; }
}

public static class SubmenuNames
{
    public const string Stylize = "Stylize";
}

public class Surface(int width, int height)
{
    private readonly Color[,] pixels = new Color[width, height];
    public int Width { get; } = width;
    public int Height { get; } = height;
    public Color this[int x, int y] { get => pixels[x, y]; set => pixels[x, y] = value; }
}

public class RenderArgs(Surface surface)
{
    public Surface Surface { get; } = surface;
}
