/*
 * Builds folder and file paths for game assets. Most _io members are static fields computed once,
 * from Application.dataPath or "Assets", when the class is first used. The public Ab_ properties
 * are recomputed on every read by appending a relative folder to Ab_localPath. That root depends
 * on the platform flags in UjApplicationSetting at the time of the call.
 */
using UnityEngine;

public class ResourcesPath
{
    private static string topPath = "Assets";
    private static string prefabSource = "/_prefab/";
    private static string formSource = "/_design/";
    /// <summary>
    /// Static initializers run in textual order, so prefabSource and formSource must stay above the
    /// fields that concatenate them. Moved below, they would still be null here and the prefix
    /// would be dropped.
    /// </summary>
    private static string effectSource = prefabSource + "_effect/";
    private static string npcSource = prefabSource + "_npc/";
    private static string configSource = formSource + "config/";
    /// <summary>
    /// Gives the same value as Ab_item, Ab_localPath plus "items/". Ab_helmet builds on it.
    /// </summary>
    private static string Ab_localItemSource
    {
        get
        {
            return Ab_localPath + "items/";
        }
    }
    private static string Ab_localAvatarSource = "avatar/";
    public const string designAsset = "Assets/_design/json_pack/";
    #region 本地
    /// <summary>
    /// Resolves to Application.dataPath followed by "/_design/config/".
    /// </summary>
    public static string config_io = Application.dataPath + configSource;
    public static string effect_io = Application.dataPath + effectSource;
    public static string effect_io_ArtPaticleSource = Application.dataPath + "/_art/particle/";
    public static string effect_io_ArtMeshSource = Application.dataPath + "/_art/particle/model/";
    /// <summary>
    /// Relative to the project rather than to dataPath: "Assets/_prefab/_npc/".
    /// </summary>
    public static string npc = topPath + npcSource;
    public static string npc_io = Application.dataPath + "/_art/characters/npc/";
    public static string scenario_io = Application.dataPath + "/_art/model/scenario/";
    public static string campaignBackGrounds_io = Application.dataPath + "/_art/map/scenario/campaign";
    public static string audio_io = Application.dataPath + "/_audio";
    public static string kindomScenes_io = Application.dataPath + "/_scenes/";
    public static string battleScenes_io = Application.dataPath + "/_art/space/";
    public static string font_io = Application.dataPath + "/_gui/gui_fonts/";

    #endregion

    /// <summary>
    /// Web player and Android both return AssetbundlePath.PatchHost, and the editor returns
    /// BuildAssetStr.BuildAssetOutputPath, checked in that order. Any other platform logs an error
    /// and returns null. Because C# treats a null operand of string + as empty, the Ab_ properties
    /// then return only their relative suffix, such as "items/".
    /// </summary>
    private static string Ab_localPath
    {
        get
        {
            
            if (UjApplicationSetting.isWebPlayer)
            {
                return AssetbundlePath.PatchHost;
            }
            else if (UjApplicationSetting.isAndroid)
            {
                return AssetbundlePath.PatchHost;
            }
            else if (UjApplicationSetting.isEditor)
            {
                return BuildAssetStr.BuildAssetOutputPath;
            }
            Debug.LogError("Unknown platform.");
            return null;

        }
    }

    public static string verholder_io_android = "Assets/ver/abVersionHolder.asset";
    public static string verholder_web = "Assets/web/ver/abVersionHolder.asset";

    public static string Ab_item
    {
        get
        {
            return Ab_localPath + "items/";
        }
    }

    public static string Ab_helmet
    {
        get
        {
            // Resolves to Ab_localPath + "items/helmet/".
            return Ab_localItemSource + "helmet/";
        }
    }
    public static string Ab_avatar
    {
        get
        {
            return Ab_localPath + Ab_localAvatarSource;
        }
    }
    public static string Ab_effect
    {
        get
        {
            // Ends in a name rather than a folder slash, unlike most sibling paths.
            return Ab_localPath + "effect/EffectObjsBundle";
        }
    }
    public static string Ab_config
    {
        get
        {
            return Ab_localPath + "design/config/";
        }
    }

    public static string Ab_design
    {
        get
        {
            return Ab_localPath + "design/xls_output/";
        }
    }

    public static string Ab_npc
    {
        get
        {
            return Ab_localPath + "npc/";
        }
    }
    public static string Ab_scenario
    {
        get
        {
            return Ab_localPath + "model/scenario/ScenarioBundle";
        }
    }
    public static string Ab_campaignBackGround
    {
        get
        {
            return Ab_localPath + "model/scenario/";
        }
    }
    public static string Ab_audio
    {
        get
        {
            return Ab_localPath + "audio/";
        }
    }
    public static string Ab_fonts
    {
        get
        {
            return Ab_localPath + "_gui/gui_fonts/";
        }
    }
    public static string design_io_xls
    {
        get
        {
            // A property rather than a field, so dataPath is read on each call.
            return Application.dataPath + "/_design/xls_output/";
        }
    }
    public static string design_io = Application.dataPath + "/_design/json_pack/";
}
