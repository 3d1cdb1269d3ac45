/*
 * Prints the plug-in's menu entry, support info, window properties and angle control settings,
 * optionally overrides the angle, then runs the effect on an image file. Pixels are copied from
 * the loaded Bitmap into a source Surface, rendered into a destination Surface in bands of 16
 * rows, then copied into a new Bitmap and saved.
 */
using EdgeDetectClassicEffect;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using System.Drawing;
using System.Globalization;
using System.Reflection;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: example INPUT.png OUTPUT.png [ANGLE]");
    return 1;
}
using var effect = new EdgeDetectClassicEffectPlugin();
Console.WriteLine($"Menu: {effect.SubMenuName} > {effect.Name}, icon {effect.Image.Size}, flags {effect.Options.Flags}");
var info = (IPluginSupportInfo)Activator.CreateInstance(effect.GetType().GetCustomAttribute<PluginSupportInfoAttribute>().Type);
Console.WriteLine($"Support: {info.DisplayName} {info.Version}, {info.Author}, {info.Copyright}, {info.WebsiteUri}");
Console.WriteLine("Dialog: " + string.Join("\n", effect.CreateWindowProperties().Select(property => property.Value)));
var props = effect.CreatePropertyCollection();
var angle = (DoubleProperty)props["Amount1"];
Console.WriteLine($"{angle.Name}: {string.Join(", ", effect.CreateConfigUI(props).Values)}, default {angle.Value}, range {angle.MinValue}..{angle.MaxValue}");
if (args.Length > 2)
{
    // Invariant culture means "12.5" is read with a dot in any locale; text that isn't a number
    // throws, and the value isn't checked against the range printed above.
    angle.Value = double.Parse(args[2], CultureInfo.InvariantCulture);
}
using var image = new Bitmap(args[0]);
Surface src = new(image.Width, image.Height), dst = new(image.Width, image.Height);
for (int y = 0; y < image.Height; ++y)
    for (int x = 0; x < image.Width; ++x)
        src[x, y] = image.GetPixel(x, y);
// The token wraps props after the optional angle was set, so the render below uses that angle.
effect.SetRenderInfo(new PropertyBasedEffectConfigToken(props), new RenderArgs(dst), new RenderArgs(src));
for (int y = 0; y < image.Height; y += 16)
{
    // The last band is shortened: for a height of 40 the bands start at rows 0, 16 and 32, the
    // last one 8 rows high.
    effect.Render([new Rectangle(0, y, image.Width, Math.Min(16, image.Height - y))], 0, 1);
}
using var output = new Bitmap(image.Width, image.Height);
for (int y = 0; y < image.Height; ++y)
    for (int x = 0; x < image.Width; ++x)
        output.SetPixel(x, y, dst[x, y]);
output.Save(args[1]);
return 0;
