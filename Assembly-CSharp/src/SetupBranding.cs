/*
 * Applies optional branding from a bundle named brandingassetbundle in an AssetBundles folder
 * under the working directory. If the bundle exists, Awake replaces the logo sprite, recolours the
 * exit button, hologram, crosshair and stars from a JSON colours asset, and swaps fonts on named
 * text objects. It then unloads the bundle but keeps the loaded assets. Every target is found with
 * GameObject.Find, so the scene must contain active objects with exactly these names and
 * components when Awake runs. The font step skips itself if any font asset is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BrandingLanguages
{
    /// <summary>
    /// Shape of a JSON branding asset that holds a BannedLanguages string array.
    /// </summary>
    public List<string> BannedLanguages;
}

[Serializable]
public class BrandingColors
{
    /// <summary>
    /// JsonUtility maps fields by name, so the JSON keys must be MainColor and SecondColor, each an
    /// object with r, g, b and a fields from 0 to 1.
    /// </summary>
    public Color MainColor;
    public Color SecondColor;
}

[Serializable]
public class FontProperties
{
    /// <summary>
    /// Read from the fontProperties text asset, for example {"FontSize": 40}, and applied only to
    /// the 3D poster's TextMesh.
    /// </summary>
    public int FontSize;
}

public class SetupBranding : MonoBehaviour
{
    void Awake ()
    {
        string currentDirectory = Directory.GetCurrentDirectory();
        // The path is relative to the process working directory, not the executable's folder, and
        // uses a Windows separator.
        string path = currentDirectory + "\\AssetBundles\\brandingassetbundle";

        if (!File.Exists(path))
        {
            Debug.Log("No asset bundle for branding was found.");
            return;
        }

        // LoadFromFile can still return null for a file that is not a valid bundle, which the
        // second check handles.
        AssetBundle bundle = AssetBundle.LoadFromFile(path);

        if (bundle == null)
        {
            Debug.Log("No asset bundle for branding was found.");
            return;
        }

        // The steps run in the order logo, colours, font; an exception in any of them stops the
        // rest, including the unload.
        HandleBrandingLogo(bundle);
        HandleBrandingColors(bundle);
        HandleBrandingFont(bundle);

        // Passing false frees the bundle itself but keeps assets already loaded, so the assigned
        // font, material and sprite stay valid.
        bundle.Unload(false);
    }

    private void HandleBrandingFont(AssetBundle bundle)
    {
        Font font = bundle.LoadAsset("font") as Font;
        Material fontMaterial = bundle.LoadAsset("fontMaterial") as Material;
        TextAsset fontProperties = bundle.LoadAsset("fontProperties") as TextAsset;

        if (font == null || fontMaterial == null || fontProperties == null)
        {
            Debug.Log("Could not find any font in the loaded asset bundle.");
            return;
        }

        // A missing FontSize key leaves it at 0, which TextMesh treats as the font's default size.
        FontProperties brandingFontProperties = JsonUtility.FromJson<FontProperties>(fontProperties.text);

        // 3D posters of the page outside of the space gym.
        GameObject posterGameObject = GameObject.Find("3Dtext");
        TextMesh posterText = posterGameObject.GetComponent<TextMesh>();
        posterText.font = font;
        posterText.fontSize = brandingFontProperties.FontSize;

        Renderer posterRenderer = posterGameObject.GetComponent<Renderer>();
        // The font's material replaces the poster's material, so the poster draws with the new
        // font's texture.
        posterRenderer.material = fontMaterial;

        // Information in gym.
        GameObject informationGameObject = GameObject.Find("Information");
        Text informationText = informationGameObject.GetComponent<Text>();
        informationText.font = font;

        // Exit buttons.
        GameObject firstExitButtonGameObject = GameObject.Find("FirstExitButtonText");
        Text firstExitButtonText = firstExitButtonGameObject.GetComponent<Text>();
        firstExitButtonText.font = font;

        GameObject secondExitButtonGameObject = GameObject.Find("SecondExitButtonText");
        Text secondExitButtonText = secondExitButtonGameObject.GetComponent<Text>();
        secondExitButtonText.font = font;

        // Planet hologram info.
        GameObject planetHologramInfoGameObject = GameObject.Find("PlanetInfoText");
        Text planetHologramInfoText = planetHologramInfoGameObject.GetComponent<Text>();
        planetHologramInfoText.font = font;
    }

    private void HandleBrandingLogo(AssetBundle bundle)
    {
        Texture2D logo = bundle.LoadAsset("logo") as Texture2D;

        GameObject logoGameObject = GameObject.Find("Logo");
        Image logoImage = logoGameObject.GetComponent<Image>();
        // The sprite covers the whole texture, with its pivot at the centre.
        logoImage.sprite = Sprite.Create(logo, new Rect(0f, 0f, logo.width, logo.height), new Vector2(0.5f, 0.5f));
    }

    void HandleBrandingColors (AssetBundle bundle)
    {
        TextAsset colors = bundle.LoadAsset("colors") as TextAsset;
        // The colours are parsed once and shared: MainColor goes to the exit button, crosshair and
        // stars, and SecondColor goes to the hologram.
        BrandingColors c = JsonUtility.FromJson<BrandingColors>(colors.text);

        SetColorsForExitButton(c);
        SetColorsForHologram(c);
        SetColorsForCrosshair(c);
        SetColorsForStars(c);
    }

    private void SetColorsForStars(BrandingColors colors)
    {
        GameObject starsGameObject = GameObject.Find("StarField");
        // Only assigns StarEmitter.BrandingColor; the emitter decides how that colour is used.
        StarEmitter starEmitter = starsGameObject.GetComponent<StarEmitter>();
        starEmitter.BrandingColor = colors.MainColor;
    }

    private void SetColorsForCrosshair(BrandingColors colors)
    {
        // Both the text crosshair image and the full crosshair image take the main colour.
        GameObject artificialCrosshair = GameObject.Find("CrosshairText");
        Image artificialImage = artificialCrosshair.GetComponent<Image>();
        artificialImage.color = colors.MainColor;

        GameObject eyeCrosshair = GameObject.Find("CrosshairFull");
        Image eyeImage = eyeCrosshair.GetComponent<Image>();
        eyeImage.color = colors.MainColor;
    }

    private void SetColorsForHologram(BrandingColors colors)
    {
        GameObject miniMapSaturnus = GameObject.Find("MiniMapSaturnus");
        // Reading .material gives each object its own instance, so other objects sharing the
        // original keep their colour. _WireColor must exist in the material's shader for the
        // change to show.
        Material miniMapSaturnusMaterial = miniMapSaturnus.GetComponent<Renderer>().material;
        miniMapSaturnusMaterial.SetColor("_WireColor", colors.SecondColor);

        GameObject saturnusRing = GameObject.Find("SaturnusRing");
        Material saturnusRingMaterial = saturnusRing.GetComponent<Renderer>().material;
        saturnusRingMaterial.SetColor("_WireColor", colors.SecondColor);

        GameObject userPosition = GameObject.Find("UserPosition");
        Material userPositionMaterial = userPosition.GetComponent<Renderer>().material;
        userPositionMaterial.SetColor("_WireColor", colors.SecondColor);

        GameObject projectorLight = GameObject.Find("HologramProjectorLight");
        Light projectorLightComponent = projectorLight.GetComponent<Light>();
        projectorLightComponent.color = colors.SecondColor;

        GameObject pointlight = GameObject.Find("HologramPointLight");
        Light pointlightComponent = pointlight.GetComponent<Light>();
        pointlightComponent.color = colors.SecondColor;

        GameObject holoProjector = GameObject.Find("holoProjector");
        // Index 1 is the second material slot, so this object needs at least two materials.
        Material holoProjectorMaterial = holoProjector.GetComponent<Renderer>().materials[1];
        holoProjectorMaterial.SetColor("_EmissionColor", colors.SecondColor);

        GameObject hologramBase = GameObject.Find("HologramBase");
        PanelFader panelFader = hologramBase.GetComponent<PanelFader>();
        panelFader.ActiveColor = colors.SecondColor;
    }

    void SetColorsForExitButton (BrandingColors colors)
    {
        GameObject exitButtonHolder = GameObject.Find("exitButtonHolder");
        ExitButtonAnimated exitButtonAnimatedComponent = exitButtonHolder.GetComponent<ExitButtonAnimated>();

        // The animated button's active and light colours both take the main colour; the button
        // mesh's emission is set separately below.
        exitButtonAnimatedComponent.ActiveColor = colors.MainColor;
        exitButtonAnimatedComponent.LightColor = colors.MainColor;

       GameObject exitButton = GameObject.Find("exitButton");
        Renderer exitButtonRenderer = exitButton.GetComponent<Renderer>();
        Material exitButtonMaterial = exitButtonRenderer.material;
        exitButtonMaterial.SetColor("_EmissionColor", colors.MainColor);
    }
}
