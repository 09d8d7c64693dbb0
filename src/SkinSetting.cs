/*
 * Asset describing one skin. Rate weights random picks at 25 for MiniGame skins and 10 for any
 * other. The rarity properties give Common an empty label and white, and treat any other value
 * outside Rare and Legendary as special.
 */
using UnityEngine;

[CreateAssetMenu]
public class SkinSetting : ScriptableObject {
	public string m_name;
	public int m_id;
	public GameObject m_prefab;
    public RuntimeAnimatorController m_animator;
    public RuntimeAnimatorController m_animatorUI;
    [Space]
    public Texture m_blood;
	[Space]
	public bool m_canCapture;
	public Availability m_availability;
	public Rarity m_rarity;
	public int m_foodChainIndex;
	public Sprite m_icon;
	public string m_url;
	public string m_urlAndroid;

	public float Rate{
		get{ return m_availability == Availability.MiniGame ? 25f : 10f; }
	}

	public string LocalizedRarity{
		get{ 
			if(m_rarity == Rarity.Common) return string.Empty;
			if(m_rarity == Rarity.Rare) return LanguageManager.GetStringForKey("rarity.rare");
			if(m_rarity == Rarity.Legendary) return LanguageManager.GetStringForKey("rarity.legendary");
			return LanguageManager.GetStringForKey("rarity.special");
		}
	}

	public Color ColorRarity{
		get{ 
			if(m_rarity == Rarity.Common) return Color.white;
			if(m_rarity == Rarity.Rare) return Game.Data.m_colorRare;
			if(m_rarity == Rarity.Legendary) return Game.Data.m_colorLegendary;
			return Game.Data.m_colorSpecial;
		}
	}
}
