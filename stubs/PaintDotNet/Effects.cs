// Plain stand-in of the host's plug-in API: effects.
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Drawing;

namespace PaintDotNet.Effects;

public class EffectOptions
{
    public EffectFlags Flags { get; set; }
}

public enum EffectFlags { None, Configurable }

public class EffectEnvironmentParameters
{
}

public class PropertyBasedEffectConfigToken(PropertyCollection properties)
{
    public T GetProperty<T>(object propertyName) where T : Property => (T)properties[propertyName];
    public void SetPropertyValue(object propertyName, object newValue) => properties[propertyName].Value = newValue;
}

public abstract class PropertyBasedEffect(string name, Image image, string subMenuName, EffectOptions options) : IDisposable
{
    public string Name { get; } = name;
    public Image Image { get; } = image;
    public string SubMenuName { get; } = subMenuName;
    public EffectOptions Options { get; } = options;
    public EffectEnvironmentParameters EnvironmentParameters { get; set; }
    protected RenderArgs DstArgs { get; private set; }
    protected RenderArgs SrcArgs { get; private set; }

    public PropertyCollection CreatePropertyCollection() => OnCreatePropertyCollection();
    protected abstract PropertyCollection OnCreatePropertyCollection();
    public ControlInfo CreateConfigUI(PropertyCollection props) => OnCreateConfigUI(props);
    protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props) => CreateDefaultConfigUI(props);
    /// <summary>
    /// This stub gives an empty ControlInfo, whereas the host's version builds a default control
    /// for each property in the collection.
    /// </summary>
    protected static ControlInfo CreateDefaultConfigUI(PropertyCollection props) => new();

    public PropertyCollection CreateWindowProperties()
    {
        var props = new PropertyCollection(new[] { "WindowTitle", "WindowHelpContentType", "WindowHelpContent" }.Select(name => new Property(name, null)));
        OnCustomizeConfigUIWindowProperties(props);
        return props;
    }

    protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
    {
    }

    public void SetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs)
    {
        DstArgs = dstArgs;
        SrcArgs = srcArgs;
        OnSetRenderInfo(token, dstArgs, srcArgs);
    }

    protected virtual void OnSetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs)
    {
    }

    public void Render(Rectangle[] rois, int startIndex, int length) => OnRender(rois, startIndex, length);
    protected abstract void OnRender(Rectangle[] rois, int startIndex, int length);
    public void Dispose() => OnDispose(true);

    protected virtual void OnDispose(bool disposing)
    {
    }
}

public class EdgeDetectEffect() : PropertyBasedEffect("Edge Detect", null, SubmenuNames.Stylize, new EffectOptions())
{
    public enum PropertyNames { Angle }

    private double cos, sin;

    protected override PropertyCollection OnCreatePropertyCollection() => new PropertyCollection([new DoubleProperty(PropertyNames.Angle, 45, -180, 180)]);

    protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs)
    {
        double angle = (double)token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value * Math.PI / 180;
        (cos, sin) = (Math.Cos(angle), Math.Sin(angle));
    }

    protected override void OnRender(Rectangle[] rois, int startIndex, int length)
    {
        Surface src = SrcArgs.Surface;
        for (int r = startIndex; r < startIndex + length; ++r)
            for (int y = rois[r].Top; y < rois[r].Bottom; ++y)
                for (int x = rois[r].Left; x < rois[r].Right; ++x)
                {
                    int Channel(Func<Color, int> channel)
                    {
                        double sum = 128;
                        for (int j = -1; j <= 1; ++j)
                            for (int i = -1; i <= 1; ++i)
                                sum += (i * cos - j * sin) * channel(src[Math.Clamp(x + i, 0, src.Width - 1), Math.Clamp(y + j, 0, src.Height - 1)]);
                        return (int)Math.Clamp(Math.Round(sum), 0, 255);
                    }
                    DstArgs.Surface[x, y] = Color.FromArgb(src[x, y].A, Channel(color => color.R), Channel(color => color.G), Channel(color => color.B));
                }
    }
}
