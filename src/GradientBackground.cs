/*
 * Slides a material's top and bottom colours along a gradient on a 60-second cycle of game time.
 */
using UnityEngine;

public class GradientBackground : MonoBehaviour
{
	public Material m_material;
	public Gradient m_gradient;
	public float m_delta = 0.2f;

	void Update ()
	{
		float cycleTime = Mathf.Repeat(GameController.CurrentTime, 60f) / 60f;

		// Evaluate with min and max values
		float t1 = Mathf.Repeat(cycleTime - m_delta, 1f);
		// For example, at 75 s cycleTime is 0.25, so with delta 0.2 the top samples 0.05 and the
		// bottom 0.45, wrapping past either end.
		float t2 = Mathf.Repeat(cycleTime + m_delta, 1f);
		Color c2 = m_gradient.Evaluate(t2);
		Color c1 = m_gradient.Evaluate(t1);
		m_material.SetColor("_TopColor", c1);
		m_material.SetColor("_BottomColor", c2);
	}
}
