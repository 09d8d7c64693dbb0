/*
 * Picks a skin at random, weighted by SkinSetting.Rate. InitThreshold rebuilds two lists, owned
 * and unowned skins with a positive rate, and sums their rates; the mini-game flag limits both
 * lists to MiniGame skins. GetRandom draws a threshold from the chosen total and walks the
 * cumulative rates until the threshold is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public static class RandomSkin {

	private static float _totalUserSkins;
	private static float _totalNewSkins;
	private static List<SkinSetting> _userSkins;
	private static List<SkinSetting> _newSkins;

	private static void InitThreshold(bool p_miniGameOnly){
		_totalNewSkins = 0f;
		_totalUserSkins = 0f;
		if (_userSkins == null)
			_userSkins = new List<SkinSetting>();
		else
			_userSkins.Clear();
		if (_newSkins == null)
			_newSkins = new List<SkinSetting>();
		else
			_newSkins.Clear();
		for (int i = 0; i < Game.Data.m_skins.Count; i++) {
			SkinSetting t_skin = Game.Data.m_skins [i];
			float t_rate = t_skin.Rate;
			if (p_miniGameOnly == false || t_skin.m_availability == Availability.MiniGame) {
				if (Game.User.m_skins.Contains (t_skin.m_id)) {
					if (t_rate > 0) {
						_userSkins.Add (t_skin);
						_totalUserSkins += t_rate;
					}
				} else {
					if (t_rate > 0) {
						_newSkins.Add (t_skin);
						_totalNewSkins += t_rate;
					}
				}
			}
		}
	}

	public static SkinSetting GetRandom(bool p_new, bool p_miniGameOnly){
		InitThreshold (p_miniGameOnly);
		float t_accumulator = 0f;
		// Fallback result: when the chosen list is empty, the loop does not run and the first skin
		// in Game.Data is returned.
		SkinSetting t_selection = Game.Data.m_skins[0];
		float t_threshold = p_new ? Random.Range (0f, _totalNewSkins) : Random.Range(0f, _totalUserSkins);
		if (p_new) {
			for (int k = 0; k < _newSkins.Count; k++) {
				SkinSetting t_skin = _newSkins [k];
				t_accumulator += t_skin.Rate;
				// For example, unowned rates of 10, 25 and 10 total 45; a threshold of 30 passes
				// 10 and stops at 35, which picks the second skin.
				if (t_threshold <= t_accumulator) {
					t_selection = t_skin;
					break;
				}
			}
		} else {
			for (int k = 0; k < _userSkins.Count; k++) {
				SkinSetting t_skin = _userSkins [k];
				t_accumulator += t_skin.Rate;
				if (t_threshold <= t_accumulator) {
					t_selection = t_skin;
					break;
				}
			}
		}
		return t_selection;
	}
}
