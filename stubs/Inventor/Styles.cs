// Stands in for the CAD system's styles and appearances (namespace Inventor): render styles,
// lighting styles and lights, appearance/material assets with their values, asset libraries,
// materials and display settings. Kept as named values; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public partial class RenderStyle
    {
        internal RenderStyles owner;

        internal RenderStyle(string name) { Name = name; }

        public string Name { get; set; }
        public double Opacity { get; set; } = 1;
        public double Reflectivity { get; set; }
        public double Refraction { get; set; } = 1;
        internal byte[] ambient = new byte[3], diffuse = new byte[3], emissive = new byte[3], specular = new byte[3];

        public void SetAmbientColor(byte Red, byte Green, byte Blue) { ambient = new[] { Red, Green, Blue }; }
        public void SetDiffuseColor(byte Red, byte Green, byte Blue) { diffuse = new[] { Red, Green, Blue }; }
        public void SetEmissiveColor(byte Red, byte Green, byte Blue) { emissive = new[] { Red, Green, Blue }; }
        public void SetSpecularColor(byte Red, byte Green, byte Blue) { specular = new[] { Red, Green, Blue }; }
        public void GetDiffuseColor(out byte Red, out byte Green, out byte Blue) { Red = diffuse[0]; Green = diffuse[1]; Blue = diffuse[2]; }

        public void Delete() { if (owner != null) owner.RemoveItem(this); }
    }

    public partial class RenderStyles : InventorCollection<RenderStyle>
    {
        internal override string NameOf(RenderStyle item) { return item.Name; }

        /// <summary>Adds a style; a name that is taken throws.</summary>
        public RenderStyle Add(string Name)
        {
            if (Contains(Name)) throw new ArgumentException("Render style '" + Name + "' exists already.");
            var style = new RenderStyle(Name) { owner = this };
            AddItem(style);
            return style;
        }
    }

    public partial class Light
    {
        public bool On { get; set; } = true;
        public LightTypeEnum LightType { get; set; } = LightTypeEnum.kDirectionalLight;
        public LightDefinitionTypeEnum LightDefinitionType { get; set; } = LightDefinitionTypeEnum.kSimpleLight;
        public Vector Direction { get; set; } = new Vector(0, 0, -1);
        public Point Position { get; set; } = new Point();
        public Color Color { get; set; } = new Color(255, 255, 255);
        public double Intensity { get; set; } = 1;
    }

    public partial class Lights : InventorCollection<Light>
    {
        public Light Add(LightTypeEnum LightType)
        {
            var light = new Light { LightType = LightType };
            AddItem(light);
            return light;
        }
    }

    public partial class LightingStyle
    {
        internal LightingStyles owner;

        internal LightingStyle(string name)
        {
            Name = name;
            Lights.Add(LightTypeEnum.kDirectionalLight);
        }

        public string Name { get; set; }
        public Lights Lights { get; } = new Lights();
        public double Ambience { get; set; } = 0.3;
        public double Brightness { get; set; } = 1;
        public ShadowDirectionEnum ShadowDirection { get; set; } = ShadowDirectionEnum.kShadowDirectionTowardLight;

        public void Delete() { if (owner != null) owner.RemoveItem(this); }
    }

    public partial class LightingStyles : InventorCollection<LightingStyle>
    {
        internal override string NameOf(LightingStyle item) { return item.Name; }

        /// <summary>Adds a style; a name that is taken throws.</summary>
        public LightingStyle Add(string Name)
        {
            if (Contains(Name)) throw new ArgumentException("Lighting style '" + Name + "' exists already.");
            var style = new LightingStyle(Name) { owner = this };
            AddItem(style);
            return style;
        }
    }

    public abstract partial class AssetValue
    {
        public string Name { get; internal set; }
        public string DisplayName { get { return Name; } }
    }

    public partial class FloatAssetValue : AssetValue
    {
        public double Value { get; set; }
    }

    public partial class ColorAssetValue : AssetValue
    {
        public Color Value { get; set; } = new Color(128, 128, 128);
    }

    /// <summary>An appearance or material: named values made on first use (colours for names with "color"/"diffuse", else numbers).</summary>
    public partial class Asset : InventorCollection<AssetValue>
    {
        internal Asset(AssetTypeEnum type, string category, string name, string displayName)
        {
            AssetType = type;
            Category = category;
            Name = name;
            DisplayName = displayName;
        }

        public AssetTypeEnum AssetType { get; private set; }
        public string Category { get; private set; }
        public string Name { get; private set; }
        public string DisplayName { get; set; }

        internal override string NameOf(AssetValue item) { return item.Name; }

        internal override AssetValue Lookup(object index)
        {
            if (index is string name)
            {
                AssetValue v = items.FirstOrDefault(x => x.Name == name);
                if (v == null)
                {
                    string n = name.ToLowerInvariant();
                    // An unknown value name makes a new value on first lookup here (a colour value
                    // if the name contains "color" or "diffuse", else a number), whereas the real
                    // asset holds only the values it was created with.
                    v = n.Contains("color") || n.Contains("diffuse") ? (AssetValue)new ColorAssetValue() : new FloatAssetValue();
                    v.Name = name;
                    AddItem(v);
                }
                return v;
            }
            return Find(index);
        }

        /// <summary>A copy of the asset in a document's assets.</summary>
        public Asset CopyTo(object Target, bool ReplaceExisting = false)
        {
            var copy = new Asset(AssetType, Category, Name, DisplayName);
            copy.items.AddRange(items);
            // ReplaceExisting is ignored: an asset of the same name already in the target document
            // is returned unchanged, whereas the real API replaces it when ReplaceExisting is
            // true.
            if (Target is Document d)
            {
                Assets assets = d.Assets;
                Asset existing = assets.items.FirstOrDefault(a => a.Name == Name);
                if (existing != null) return existing;
                assets.AddItem(copy);
            }
            return copy;
        }

        /// <summary>
        /// Empty body: the asset stays in its collection, unlike the real API, where Delete removes
        /// it.
        /// </summary>
        public void Delete() { }
    }

    public partial class Assets : InventorCollection<Asset>
    {
        internal override string NameOf(Asset item) { return item.DisplayName; }

        internal override Asset Lookup(object index)
        {
            if (index is string s)
            {
                Asset a = items.FirstOrDefault(x => x.DisplayName == s || x.Name == s);
                if (a == null) throw new ArgumentException("No asset " + s);
                return a;
            }
            return Find(index);
        }

        public Asset Add(AssetTypeEnum AssetType, string CategoryName, string AssetName = "", string DisplayName = "")
        {
            var a = new Asset(AssetType, CategoryName, string.IsNullOrEmpty(AssetName) ? Guid.NewGuid().ToString() : AssetName, string.IsNullOrEmpty(DisplayName) ? AssetName : DisplayName);
            AddItem(a);
            return a;
        }
    }

    public partial class AssetLibrary
    {
        public string DisplayName { get; set; } = "Appearance library";
        public Assets AppearanceAssets { get; } = new Assets();
        public Assets MaterialAssets { get; } = new Assets();
    }

    public partial class AssetLibraries : InventorCollection<AssetLibrary>
    {
        /// <summary>
        /// Only one library, with a fixed display name, is listed here, whereas the real
        /// application lists the asset libraries that are installed.
        /// </summary>
        internal AssetLibraries() { items.Add(new AssetLibrary()); }
    }

    public partial class Material
    {
        public Material(string name) { Name = name; InternalName = name; }

        public string Name { get; set; }
        public string InternalName { get; internal set; }
        public Asset Appearance { get; set; }
    }

    public partial class Materials : InventorCollection<Material>
    {
        internal override string NameOf(Material item) { return item.Name; }

        public Material Add(string Name)
        {
            var m = new Material(Name);
            AddItem(m);
            return m;
        }

        public int IndexOf(object Material) { return items.IndexOf(Material as Material) + 1; }
    }

    public partial class DisplaySettings
    {
        public Color EdgeColor { get; set; } = new Color(0, 0, 0);
        public bool DisplaySilhouettes { get; set; }
        public bool UseRayTracingForRealisticDisplay { get; set; }
        public RayTracingQualityEnum RayTracingQuality { get; set; } = RayTracingQualityEnum.kDraftRayTracingQuality;
    }

    public partial class _Document
    {
        private RenderStyles renderStyles;
        private Assets assets;
        private Materials materials;
        private LightingStyles lightingStyles;

        public RenderStyles RenderStyles { get { return renderStyles ?? (renderStyles = new RenderStyles()); } }
        public Assets Assets { get { return assets ?? (assets = new Assets()); } }
        public Materials Materials { get { return materials ?? (materials = new Materials()); } }
        public LightingStyles LightingStyles
        {
            get
            {
                if (lightingStyles == null) { lightingStyles = new LightingStyles(); lightingStyles.Add("Default"); }
                return lightingStyles;
            }
        }

        public LightingStyle ActiveLightingStyle { get; set; }
        public RenderStyle ActiveRenderStyle { get; set; }
        public Asset ActiveAppearance { get; set; }
        public DisplaySettings DisplaySettings { get; } = new DisplaySettings();
    }

    public partial class Application
    {
        private AssetLibraries assetLibraries;

        public AssetLibraries AssetLibraries { get { return assetLibraries ?? (assetLibraries = new AssetLibraries()); } }
    }
}
