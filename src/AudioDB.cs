/*
 * A key-to-clip table stored as an asset, with a static lookup that other audio code uses to turn
 * sound keys into clips.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AudioEntry
{
	public string m_key;
	public AudioClip m_clip;
}

[CreateAssetMenu]
[System.Serializable]
public class AudioDB : ScriptableObject
{
	public List<AudioEntry> m_entries = new List<AudioEntry> ();

	/// <summary>
	/// Scans the table held in Game.Data rather than this instance. Returns the first entry whose
	/// key matches, or null when none does.
	/// </summary>
	public static AudioClip Get (string p_key)
	{
		AudioEntry entry = null;

		for (int i = 0; i < Game.Data.m_audioDB.m_entries.Count; i++)
		{
			AudioEntry e = Game.Data.m_audioDB.m_entries[i];

			if (e.m_key == p_key)
			{
				entry = e;
				break;
			}
		}

		if (entry != null)
		{
			return entry.m_clip;
		}

		return null;
	}
}
