/*
 * Places bottles from a fixed pool onto the spawn points and keeps them coming during a game.
 * StartGame resets the shared broken counter, cancels this component's coroutines, and starts a
 * spawn pass plus a mode loop. In BONUS mode a broken bottle is swapped for a fresh one in its
 * slot; in CASUAL mode the whole set respawns after six breaks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BottlesSpawner : MonoBehaviour
{
    public GameObject respawnParticles;
    public Transform[] spawnPoints;
    /// <summary>
    /// Static and raised by Bottle.OnHitBottle; reset by StartGame and by the CASUAL respawn.
    /// </summary>
    public static int brokenCount = 0;
    public float bonusrespawnInterval;
    public float bottleSpawnInterval;

	public GAMEPLAYTYPE currentGameplayType;

	public GameObject[] allBottles;

    // Use this for initialization
    void Start()
	{
	
	}

    void Awake ()
    {
    	respawnParticles.SetActive (false);
    }

    public void StartGame(GAMEPLAYTYPE type)
    {
		brokenCount = 0;

		// Stopping first keeps a restarted game from running an older spawn pass or mode loop
		// alongside the new ones.
		StopAllCoroutines ();

		currentGameplayType = type;

		StartCoroutine (SpawnBottls ());

		StartCoroutine(UpdateBottles());
    }

	// Update is called once per frame
	void Update()
	{
	
	}

	IEnumerator SpawnBottls()
	{

		// Every bottle is hidden first so only the ones placed below are shown.
		for (int i = 0; i < allBottles.Length; i++) {
			allBottles [i].SetActive (false);
		}

		respawnParticles.SetActive (true);
		AudioManager.getInstance.PlayEffect (SOUNDEFFECT.RESPAWN);
		Invoke("DisableParticles",2.8f);

		List<int> usedBottles = new List<int> ();

		for (int i = 0; i < spawnPoints.Length; i++) {

			// Redraws until it finds an unused index, so allBottles needs at least as many entries
			// as spawnPoints or this loop cannot end.
			int randombottle = UnityEngine.Random.Range (0, allBottles.Length);
			while (usedBottles.Contains (randombottle)) {
				randombottle = UnityEngine.Random.Range (0, allBottles.Length);
			}
			usedBottles.Add (randombottle);

			allBottles [randombottle].transform.position = spawnPoints [i].position;
			allBottles [randombottle].GetComponent<Bottle> ().slotIndex = i;
			allBottles [randombottle].SetActive (true);
			allBottles [randombottle].GetComponent<Bottle> ().particles.SetActive (true);

			yield return new WaitForSeconds (bottleSpawnInterval);

		}

	}

	void DisableParticles()
	{
		respawnParticles.SetActive (false);
	}

	IEnumerator UpdateBottles()
	{
		bool canUpdate = false;

		while (currentGameplayType == GAMEPLAYTYPE.BONUS) {

			yield return new WaitForSeconds (bonusrespawnInterval);

			// The toggle means a replacement happens only on every second interval; with
			// bonusrespawnInterval at 2, the check runs every 4 seconds.
			canUpdate = !canUpdate;

			if (canUpdate) {

				for (int i = 0; i < allBottles.Length; i++) {
					if (allBottles [i].GetComponent<Bottle> ().isShot) {
						allBottles [i].SetActive (false);

						// The first inactive bottle takes the broken one's position and slot; that
						// can be the bottle just hidden, which OnEnable then resets to intact.
						for (int j = 0; j < allBottles.Length; j++) {
							if (!allBottles [j].activeSelf) {
								allBottles [j].transform.position = allBottles [i].transform.position;
								allBottles [j].GetComponent<Bottle> ().slotIndex = allBottles [i].GetComponent<Bottle> ().slotIndex;
								allBottles [j].SetActive (true);
								break;
							}
						}
						// Only one broken bottle is replaced per pass.
						break;
					}
				}
			}

		}

		// Both loops read currentGameplayType on each pass, so the mode set in StartGame decides
		// which loop runs.
		while (currentGameplayType == GAMEPLAYTYPE.CASUAL) {

			yield return new WaitForSeconds (1);

			// Six breaks trigger a full respawn; the counter is zeroed first so counting starts
			// again for the new set.
			if (brokenCount >= 6) {
                brokenCount = 0;
				StartCoroutine (SpawnBottls ());
			}
		}
		yield return null;
	}

}
