/*
 * Gives every assigned particle system one start color, either picked at random from the gradient
 * or set in advance.
 */
using System;
using UnityEngine;

public class RandomColor : MonoBehaviour
{

	public ParticleSystem[] particleLauncher;
	public Gradient particleColorGradient;
	public Color random;

	void Start()
	{
		try
		{
			// Color.clear is the default of an unset Color field, so a preset color is kept and
			// only an unset one is drawn.
			if (random == Color.clear)
			{
				random = particleColorGradient.Evaluate(UnityEngine.Random.Range(0f, 1f));

				foreach (var particle in particleLauncher)
				{
					// main is a module handle; setting startColor on it writes to the particle
					// system itself.
					var main = particle.main;
					main.startColor = random;
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("Color problems" + e);
		}
	}

	void GetOrbColor(Color color)
	{
		try
		{
			foreach (var particle in particleLauncher)
			{
				random = color;

				var main = particle.main;
				main.startColor = random;
			}
		}
		catch (Exception e)
		{
			Debug.Log("color child" + e);
		}
	}
}
