/*
 * Holds two skin settings and has no behaviour of its own.
 */
using UnityEngine;

public class FishAnimation : MonoBehaviour
{
	public SkinSetting m_base;
	public SkinSetting m_data;
}
