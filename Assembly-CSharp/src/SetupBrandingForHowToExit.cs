/*
 * Optionally rebrands the text. In Awake it loads the AssetBundles\brandingassetbundle file from
 * the working directory. When both the bundle and its asset named font exist, it assigns that font
 * to _textComponent; otherwise it only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupBrandingForHowToExit : MonoBehaviour
{
    [SerializeField] private Text _textComponent;

    private void Awake()
    {
        var currentDirectory = System.IO.Directory.GetCurrentDirectory();
        var bundleLoadPath = currentDirectory + "\\AssetBundles\\brandingassetbundle";

        AssetBundle assetBundle = AssetBundle.LoadFromFile(bundleLoadPath);

        if (assetBundle == null)
        {
            Debug.Log("No asset bundle for branding in scene how to exit was found.");

            return;
        }

        HandleBrandingFont(assetBundle);

        // Passing false frees the bundle but keeps already loaded assets, so the assigned font
        // stays usable.
        assetBundle.Unload(false);
    }

    private void HandleBrandingFont(AssetBundle bundle)
    {
        var brandingFont = bundle.LoadAsset("font") as Font;
        if (brandingFont == null)
        {
            Debug.Log("Could not find any font in the how to exit scene for loaded asset bundle.");

            return;
        }

        _textComponent.font = brandingFont;
    }
}
