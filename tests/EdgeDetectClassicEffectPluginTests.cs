/*
 * xUnit tests for EdgeDetectClassicEffectPlugin that compare its menu entry, support info, angle
 * property, control settings and window properties against fixed values. They also render one tile
 * with the plug-in and with EdgeDetectEffect and compare the results. A further test disposes the
 * plug-in twice after putting a counting inner effect in place by reflection.
 */
using EdgeDetectClassicEffect;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Drawing;
using System.Reflection;
using Xunit;

public class EdgeDetectClassicEffectPluginTests
{
    [Fact]
    public void MenuEntry()
    {
        using var effect = new EdgeDetectClassicEffectPlugin();
        Assert.Equal(("Edge Detect Classic", "Stylize", new Size(16, 16), EffectFlags.Configurable), (effect.Name, effect.SubMenuName, effect.Image.Size, effect.Options.Flags));
    }

    [Fact]
    public void SupportInfo()
    {
        // Activator.CreateInstance needs a public parameterless constructor on the type named by
        // the attribute.
        var info = (IPluginSupportInfo)Activator.CreateInstance(typeof(EdgeDetectClassicEffectPlugin).GetCustomAttribute<PluginSupportInfoAttribute>().Type);
        Assert.Equal(new object[] { "©2023 by ElvoZa", "Detects edges at a set angle", "Edge Detect Classic", new Version(1, 0, 8424, 19432), new Uri("https://ElvoZa.com/pdn") },
            new object[] { info.Author, info.Copyright, info.DisplayName, info.Version, info.WebsiteUri });
    }

    [Fact]
    public void Dialog()
    {
        using var effect = new EdgeDetectClassicEffectPlugin();
        var props = effect.CreatePropertyCollection();
        // Assert.Single fails unless the collection holds exactly one property, and returns that
        // property for the cast.
        var angle = (DoubleProperty)Assert.Single(props);
        Assert.Equal(("Amount1", 45d, -180d, 180d), (angle.Name, (double)angle.Value, angle.MinValue, angle.MaxValue));
        // Dictionary equality compares keys and values, so any extra or missing control setting
        // fails the test.
        Assert.Equal(new Dictionary<string, object> { ["Amount1.DisplayName"] = "Edge Detect Angle", ["Amount1.ControlType"] = PropertyControlType.AngleChooser, ["Amount1.DecimalPlaces"] = 3, ["Amount1.ShowHeaderLine"] = false },
            effect.CreateConfigUI(props).Values);
        Assert.Equal(new object[] { "ElvoZa's Edge Detect Classic v1.0", WindowHelpContentType.PlainText, "Edge Detect Classic v1.0\nUI ©2023 by ElvoZa\nAlgorithm ©2004 by Chris Bravovan\nAll rights reserved." },
            effect.CreateWindowProperties().Select(property => property.Value));
    }

    /// <summary>
    /// Builds a fresh property collection, sets the angle named angleName to 30 degrees, and
    /// renders only rois[startIndex] into a new surface of src's size, so pixels outside that tile
    /// keep the default Color.
    /// </summary>
    private static Surface Render(PropertyBasedEffect effect, string angleName, Surface src, int startIndex, params Rectangle[] rois)
    {
        var dst = new Surface(src.Width, src.Height);
        var token = new PropertyBasedEffectConfigToken(effect.CreatePropertyCollection());
        token.SetPropertyValue(angleName, 30d);
        effect.SetRenderInfo(token, new RenderArgs(dst), new RenderArgs(src));
        effect.Render(rois, startIndex, 1);
        return dst;
    }

    [Fact]
    public void RenderWritesTheInnerEffectsResultIntoTheGivenTilesOnly()
    {
        var src = new Surface(6, 6);
        // Two white pixels inside the middle tile give the filter something to respond to; all
        // other source pixels are transparent black.
        src[2, 3] = src[3, 3] = Color.White;
        // startIndex 1 selects only the middle tile, x 1..4 and y 2..4, so the full 6×6 comparison
        // also checks that the first and last tiles stay untouched.
        var dst = Render(new EdgeDetectClassicEffectPlugin(), "Amount1", src, 1, new Rectangle(0, 0, 6, 2), new Rectangle(1, 2, 4, 3), new Rectangle(0, 5, 6, 1));
        var expected = Render(new EdgeDetectEffect(), "Angle", src, 0, new Rectangle(1, 2, 4, 3));
        for (int y = 0; y < 6; ++y)
            for (int x = 0; x < 6; ++x)
                Assert.Equal(expected[x, y], dst[x, y]);
    }

    /// <summary>
    /// Counts OnDispose calls instead of releasing anything, so the test can see how often the
    /// plug-in disposes this inner effect.
    /// </summary>
    private class CountingEdgeDetectEffect : EdgeDetectEffect
    {
        public int Disposals;
        protected override void OnDispose(bool disposing) => ++Disposals;
    }

    [Fact]
    public void DisposeDisposesTheInnerEffectOnce()
    {
        var effect = new EdgeDetectClassicEffectPlugin();
        var inner = new CountingEdgeDetectEffect();
        // Relies on the private field name edgedetectEffect; if it is renamed, GetField returns
        // null and SetValue throws a NullReferenceException.
        typeof(EdgeDetectClassicEffectPlugin).GetField("edgedetectEffect", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(effect, inner);
        effect.Dispose();
        // The second call checks that repeated disposal doesn't reach the inner effect again.
        effect.Dispose();
        Assert.Equal(1, inner.Disposals);
    }
}
