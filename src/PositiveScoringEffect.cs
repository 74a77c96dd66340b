/*
 * Plays a scoring burst scaled by level. Play clamps level to the range 1 to 4, then sets the
 * heart particles' size, speed and counts and emits them. Stars play only at level 4 and are
 * stopped otherwise.
 */
using UnityEngine;

public class PositiveScoringEffect : MonoBehaviour
{
	public UIParticles heartParticles;

	public UIParticles starParticles;

	public void Play(int level)
	{
		// For example, 0 becomes 1 and 7 becomes 4. Level 4 gives hearts sized 0.75 to 1 at speed
		// 220, 36 per second, 24 spawned, plus stars.
		if (level < 1)
		{
			level = 1;
		}
		else if (level > 4)
		{
			level = 4;
		}
		this.ConfigureHearts(level);
		this.ConfigureStars(level);
	}

	private void ConfigureHearts(int level)
	{
		switch (level)
		{
		case 1:
			this.heartParticles.minSize = 0.4f;
			this.heartParticles.maxSize = 0.6f;
			this.heartParticles.speed = 180f;
			this.heartParticles.particlesPerSecond = 10;
			this.heartParticles.particlesToSpawn = 5;
			break;
		case 2:
			this.heartParticles.minSize = 0.5f;
			this.heartParticles.maxSize = 0.75f;
			this.heartParticles.speed = 200f;
			this.heartParticles.particlesPerSecond = 20;
			this.heartParticles.particlesToSpawn = 10;
			break;
		case 3:
			this.SetupHighScoringHearts();
			this.heartParticles.particlesPerSecond = 20;
			this.heartParticles.particlesToSpawn = 16;
			break;
		case 4:
			this.SetupHighScoringHearts();
			this.heartParticles.particlesPerSecond = 36;
			this.heartParticles.particlesToSpawn = 24;
			break;
		}
		this.heartParticles.spawnAngleMin = 35f;
		this.heartParticles.spawnAngleMax = 145f;
		this.heartParticles.Play();
	}

	/// <summary>
	/// Levels 3 and 4 share this size and speed and differ only in their particle counts.
	/// </summary>
	private void SetupHighScoringHearts()
	{
		this.heartParticles.minSize = 0.75f;
		this.heartParticles.maxSize = 1f;
		this.heartParticles.speed = 220f;
	}

	private void ConfigureStars(int level)
	{
		switch (level)
		{
		case 1:
		case 2:
		case 3:
			this.starParticles.Stop();
			break;
		case 4:
			this.starParticles.spawnAngleMin = 35f;
			this.starParticles.spawnAngleMax = 145f;
			this.starParticles.Play();
			break;
		}
	}
}
