/*
 * Runs Paint.NET's built-in edge-detect effect behind a dialog of its own, which has a single
 * angle setting shown as an angle chooser. OnSetRenderInfo reads the angle from the token, then
 * PreRender sets up an owned EdgeDetectEffect with that angle and the same destination and source
 * surfaces. OnRender then hands each rectangle of interest to that inner effect one at a time, so
 * PreRender must have run before any Render call. PluginSupportInfo supplies the plugin's metadata
 * by reading assembly-level attributes through reflection.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace EdgeDetectClassicEffect
{
    public class PluginSupportInfo
        : IPluginSupportInfo
    {
        /// <summary>
        /// Each metadata property casts the result of GetCustomAttribute, so the assembly must
        /// carry that attribute or the member access throws.
        /// </summary>
        public string Author
        {
            get
            {
                return ((AssemblyCopyrightAttribute)this.GetType().Assembly.GetCustomAttribute(typeof(AssemblyCopyrightAttribute))).Copyright;
            }
        }

        public string Copyright
        {
            get
            {
                return ((AssemblyDescriptionAttribute)this.GetType().Assembly.GetCustomAttribute(typeof(AssemblyDescriptionAttribute))).Description;
            }
        }

        public string DisplayName
        {
            get
            {
                return ((AssemblyProductAttribute)this.GetType().Assembly.GetCustomAttribute(typeof(AssemblyProductAttribute))).Product;
            }
        }

        public Version Version
        {
            get
            {
                return this.GetType().Assembly.GetName().Version;
            }
        }

        public Uri WebsiteUri
        {
            get
            {
                return new Uri("https://ElvoZa.com/pdn");
            }
        }
    }

    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Edge Detect Classic")]
    public class EdgeDetectClassicEffectPlugin
        : PropertyBasedEffect
    {
        public static string StaticName
        {
            get
            {
                return "Edge Detect Classic";
            }
        }

        public static Image StaticIcon
        {
            get
            {
                return new Bitmap(typeof(EdgeDetectClassicEffectPlugin), "EdgeDetectClassic.png");
            }
        }

        public static string SubmenuName
        {
            get
            {
                return SubmenuNames.Stylize;
            }
        }

        public EdgeDetectClassicEffectPlugin()
            : base(StaticName, StaticIcon, SubmenuName, new EffectOptions { Flags = EffectFlags.Configurable })
        {
        }

        public enum PropertyNames
        {
            Amount1,
        }

        /// <summary>
        /// Holds the angle in degrees. It starts at the property default and is overwritten on
        /// every OnSetRenderInfo before PreRender reads it.
        /// </summary>
        private Double Amount1 = 45d;
        /// <summary>
        /// This plugin creates and owns the inner effect, and OnDispose releases it.
        /// </summary>
        private EdgeDetectEffect edgedetectEffect = new EdgeDetectEffect();
        /// <summary>
        /// Rebuilt from the inner effect's own schema on each PreRender, so it always matches that
        /// effect's current property set.
        /// </summary>
        private PropertyCollection edgedetectProps;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // The angle has a default of 45 and a range of -180 to 180 degrees. The value is
            // passed unchanged to the inner effect's Angle property.
            props.Add(new DoubleProperty(PropertyNames.Amount1, 45, -180, 180));
            return new PropertyCollection(props);
        }
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Edge Detect Angle");
            configUI.SetPropertyControlType(PropertyNames.Amount1, PropertyControlType.AngleChooser);
            // Lets the chooser show fractional angles such as 12.345.
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DecimalPlaces, 3);
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.ShowHeaderLine, false);

            return configUI;
        }

        protected override void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
        {
            // Change the effect's window title
            props[ControlInfoPropertyNames.WindowTitle].Value = "ElvoZa's Edge Detect Classic v1.0";

            // Add help button to effect UI
            props[ControlInfoPropertyNames.WindowHelpContentType].Value = WindowHelpContentType.PlainText;
            props[ControlInfoPropertyNames.WindowHelpContent].Value =
                "Edge Detect Classic v1.0\n" +
                "UI ©2023 by ElvoZa\n" +
                "Algorithm ©2004 by Chris Bravovan\n" +
                "All rights reserved.";

            base.OnCustomizeConfigUIWindowProperties(props);
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            // Must be assigned before PreRender, which copies Amount1 into the inner effect's
            // token.
            Amount1 = (double)token.GetProperty<DoubleProperty>(PropertyNames.Amount1).Value;

            PreRender(dstArgs.Surface, srcArgs.Surface);
            base.OnSetRenderInfo(token, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // An empty batch returns at once. Otherwise, with startIndex 2 and length 3, rois[2],
            // rois[3] and rois[4] are rendered.
            if (length == 0) return;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                // DstArgs and SrcArgs are the surfaces that were already given to the inner effect
                // in PreRender.
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }
        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                // Setting the field to null after disposing makes a repeated dispose skip this
                // step.
                if (edgedetectEffect != null) { edgedetectEffect.Dispose(); edgedetectEffect = null; }
            }

            base.OnDispose(disposing);
        }

        #region Render
        void PreRender(Surface dst, Surface src)
        {
            // Passes this effect's environment parameters on, so the inner effect works under the
            // same conditions as the plugin.
            edgedetectEffect.EnvironmentParameters = EnvironmentParameters;
            edgedetectProps = edgedetectEffect.CreatePropertyCollection();

            var edgedetectToken = new PropertyBasedEffectConfigToken(edgedetectProps);

            // The angle is copied with no conversion.
            edgedetectToken.SetPropertyValue(EdgeDetectEffect.PropertyNames.Angle, Amount1);

            // The fresh RenderArgs wrap the plugin's own surfaces, so the inner effect reads from
            // src and writes into dst directly.
            edgedetectEffect.SetRenderInfo(edgedetectToken, new RenderArgs(dst), new RenderArgs(src));
        }
        void Render(Surface dst, Surface src, Rectangle rect)
        {
            // Only rect is used. The dst and src arguments go unused because the inner effect
            // draws onto the surfaces it received in PreRender.
            edgedetectEffect.Render(new Rectangle[] { rect }, 0, 1);
        }
        #endregion
    }
}
