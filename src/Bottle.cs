/*
 * A bottle target that shows its intact or broken model according to isShot. A center hit breaks
 * it, plays the broken particles and raises the shared BottlesSpawner.brokenCount, while a side
 * hit only plays a tilt animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Bottle : MonoBehaviour
{
	public GameObject particles;
	public GameObject brokenParticles;

	public bool isShot = false;

	public int slotIndex;

	public GameObject normalState;

	public GameObject brokenState;

	private Animator bottleAnimator;

	// Use this for initialization
	void OnEnable()
	{
		// Reactivating a pooled bottle resets it to intact here; SpawnBottls turns particles on
		// after SetActive, relying on this reset running first.
		if(brokenParticles != null)
			brokenParticles.SetActive (false);
		particles.SetActive (false);
		isShot = false;
		UpdateState ();
	}

	void Awake()
	{
		bottleAnimator = GetComponent<Animator> ();

	}

	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{

	}

	void UpdateState()
	{
		if (isShot) {
			normalState.SetActive (false);
			brokenState.SetActive (true);
		} else {
			normalState.SetActive (true);
			brokenState.SetActive (false);
		}
	}

	public void OnHitBottle(int stoneId)
	{
		isShot = true;

		UpdateState ();

		bottleAnimator.Play ("bottle_idle");


		BottlesSpawner.brokenCount++;

		if (brokenParticles != null) {
			brokenParticles.SetActive (true);
			brokenParticles.GetComponent<ParticleSystem> ().Play ();
		}
	}

	public void OnHitLeftSide(int stoneId)
	{
		bottleAnimator.Play ("tilt_right");
	}

	public void OnHitRightSide(int stoneId)
	{
		bottleAnimator.Play ("tilt_left");
	}
}
