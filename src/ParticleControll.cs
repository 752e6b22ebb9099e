/*
 * Advances every child particle system by real elapsed time each frame, so they keep moving while
 * Time.timeScale is 0 or lowered.
 */
using UnityEngine;

public class ParticleControll : MonoBehaviour
{
	private double lastTime;

	private ParticleSystem[] particles;

	private void Awake()
	{
		particles = GetComponentsInChildren<ParticleSystem>();
	}

	private void Start()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	private void Update()
	{
		float timeDiff = Time.realtimeSinceStartup - (float)lastTime;

		foreach (var ps in particles)
		{
			// restart false continues from the current state, and true also steps each system's
			// own children.
			ps.Simulate(timeDiff, true, false);
		}

		lastTime = Time.realtimeSinceStartup;
	}
}
