/*
 * Pooled NGUI sprite particle emitter. Setup creates numberOfParticles hidden child sprites in
 * play mode and destroys them in the editor. Play resets the pool, caps particlesToSpawn and
 * spawns slot 0 at once. Update ages each active sprite along the speed, size and colour curves,
 * spawns the next slot at particlesPerSecond, and stops playing once a frame finds no sprite
 * active. Direction, lifetime, rotation and start size are parallel arrays indexed like pSprites.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIParticles : MonoBehaviour {

	public UIAtlas atlas;
	public string spriteName;
	public int numberOfParticles = 50;

	public float lifetime = 1f;
	public float speed = 1f;
	public float minRotationOverTime;
	public float maxRotationOverTime;
	public AnimationCurve speedOverTime;
	public AnimationCurve sizeOverTime;
	public Gradient colorOverTime;

	public float minSize = 1f;
	public float maxSize = 1f;

	public int particlesPerSecond = 20;
	public int particlesToSpawn = 50;

	public int depth;

	public float spawnAngleMin = 0f;
	public float spawnAngleMax = 359f;

	// Particle data
	UISprite[] pSprites;
	Vector3[] pDirection;
	float[] pLifetime;
	float[] pRotation;
	float[] pStartSize;

	bool playing;
	int particlesSpawned;
	float particleSpawnTimer;
	float particleSpawnInterval;

	void Awake () {
		Setup();
	}

	void Update () {
		if (playing) {
			// Stays true only if no sprite was active this frame. Playing then ends even if
			// particlesSpawned is still below particlesToSpawn.
			bool isOver = true;
			for (int i = 0; i < numberOfParticles; i += 1) {
				if (pSprites[i].gameObject.activeSelf) {
					pLifetime[i] += Time.deltaTime;
					float timePercentage = pLifetime[i] / lifetime;
					if (timePercentage > 1f) { // Over lifetime
						NGUITools.SetActive(pSprites[i].gameObject, false);
					} else {
						float moveSpeed = speed * speedOverTime.Evaluate(timePercentage);
						float size = pStartSize[i] * sizeOverTime.Evaluate(timePercentage);
						Color color = colorOverTime.Evaluate(timePercentage);

						pSprites[i].transform.localPosition += moveSpeed * pDirection[i] * Time.deltaTime;
						pSprites[i].transform.localScale = new Vector3(size, size, 1f);
						// Rotation is set outright and eases from 0 to the particle's drawn angle
						// over its life.
						pSprites[i].transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Lerp(0f, pRotation[i], timePercentage));
						pSprites[i].color = color;
					}

					if (isOver) {
						isOver = false;
					}
				}
			}

			// The timer resets to 0 rather than carrying over, so at most one particle spawns per
			// frame; at 20 per second the interval is 0.05.
			if (particlesSpawned < particlesToSpawn) {
				particleSpawnTimer += Time.deltaTime;
				if (particleSpawnTimer > particleSpawnInterval) {
					particleSpawnTimer = 0f;
					// particlesSpawned doubles as the slot index, so each slot is used once per
					// Play.
					SpawnParticle(particlesSpawned);
				}
			}

			if (isOver) {
				playing = false;
			}
		}
	}

	public void Play () {
		Setup();

		// Runs after Setup so the arrays exist; it zeroes every lifetime and hides every sprite.
		Stop();
		playing = true;
		particlesSpawned = 0;
		// A particlesPerSecond of 0 gives an infinite float interval, so only slot 0 is ever
		// spawned.
		particleSpawnInterval = 1f / particlesPerSecond;
		// The cap writes back to the public field, keeping spawn indices inside the pool.
		if (particlesToSpawn > numberOfParticles) {
			particlesToSpawn = numberOfParticles;
		}
		SpawnParticle(0);
	}

	public void Stop () {
		playing = false;
		for (int i = 0; i < numberOfParticles; i += 1) {
			pLifetime[i] = 0f;
			NGUITools.SetActive(pSprites[i].gameObject, false);
		}
	}

	public void ChangeSprite (string spriteName) {
		this.spriteName = spriteName;
		// Needs the pool built by Setup, which only happens in play mode.
		for (int i = 0; i < pSprites.Length; i += 1) {
			pSprites[i].spriteName = spriteName;
		}
	}

	void SpawnParticle (int particleIndex) {
		// Angles are degrees from +x, counter-clockwise; the defaults cover almost a full circle.
		float angle = Random.Range(spawnAngleMin, spawnAngleMax);
		float radians = angle * Mathf.Deg2Rad;
		pDirection[particleIndex] = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
		pStartSize[particleIndex] = Random.Range(minSize, maxSize);
		pRotation[particleIndex] = Random.Range(minRotationOverTime, maxRotationOverTime);

		pSprites[particleIndex].transform.localPosition = Vector3.zero;
		float size = pStartSize[particleIndex] * sizeOverTime.Evaluate(0f);
		pSprites[particleIndex].transform.localScale = new Vector3(size, size, 1f);
		NGUITools.SetActive(pSprites[particleIndex].gameObject, true);
		pSprites[particleIndex].color = colorOverTime.Evaluate(0f);
		particlesSpawned += 1;
	}

	void Setup () {
		if (Application.isPlaying) {
			// The pool is rebuilt only when numberOfParticles no longer matches its size.
			if (pSprites == null || pSprites.Length != numberOfParticles) {
				pSprites = new UISprite[numberOfParticles];
				pDirection = new Vector3[numberOfParticles];
				pStartSize = new float[numberOfParticles];
				pLifetime = new float[numberOfParticles];
				pRotation = new float[numberOfParticles];

				for (int i = 0; i < numberOfParticles; i += 1) {
					GameObject particleGo = new GameObject("Part_" + i);
					particleGo.layer = this.gameObject.layer;
					pSprites[i] = particleGo.AddComponent<UISprite>();
					pSprites[i].atlas = atlas;
					pSprites[i].spriteName = spriteName;
					pSprites[i].depth = depth;
					pSprites[i].MakePixelPerfect();
					pSprites[i].transform.parent = this.transform;
					NGUITools.SetActive(pSprites[i].gameObject, false);
				}
			}
		} else { // Editor
			if (pSprites != null) {
				for (int i = 0; i < pSprites.Length; i += 1) {
					DestroyImmediate(pSprites[i].gameObject);
				}
				pSprites = null;
			}
		}
	}
}
