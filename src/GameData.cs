using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

// System for storing the game's general data

[CreateAssetMenu]
public class GameData : ScriptableObject
{
    /// URL link for the google play
    public string m_link;

    /// Price for minigame access
    public int m_priceMinigame;

    /// Prefab of blood
    public GameObject m_blood;

    /// Skins 
    [FormerlySerializedAs("m_fishes")]
    public List<SkinSetting> m_skins;

    /// Mission
    public List<MissionData> m_missions;

    /// UI GameObjects for skins
    public Sprite m_availableBackground;
    /// <summary>
    /// Used when a ButtonDisplay has m_small set; the other sprites serve the normal size.
    /// Available and unavailable variants are swapped by its enabled state.
    /// </summary>
    public Sprite m_availableBackgroundSmall;
    public Sprite m_availableShadow;
    public Sprite m_availableShadowSmall;

    public Sprite m_unavailableBackground;
    public Sprite m_unavailableBackgroundSmall;
    public Sprite m_unavailableShadow;
    public Sprite m_unavailableShadowSmall;

    /// Material for fishes
    public Material m_materialFish;
    public Material m_materialFishFlash;

    /// Feedback prefabs
    public GameObject m_feedbackCapture;
    public GameObject m_feedbackCollect;
    public GameObject m_shareSkin;

    // Audio DB for mixing musics
    public AudioDB m_audioDB;

    // Color for skin defier
    public Color m_colorRare;
    public Color m_colorLegendary;
    public Color m_colorSpecial;

    // Hook skins
    public Sprite m_hookDouble;
    public Sprite m_hookNormal;

    public Sprite m_hookIconDouble;
    public Sprite m_hookIconNormal;
}
