/*
 * Removes its own game object on wake unless the user owns skin 33.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdevel;

public class DoubleCurrencyDisplay : MonoBehaviour {
	
	void Awake(){
		if(!Game.User.m_skins.Contains(33)){
			Destroy(gameObject);
		}
	}
}
