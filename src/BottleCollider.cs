/*
 * Passes a stone's trigger hit on one part of a bottle to that Bottle and plays a sound. A side
 * part tilts the bottle, and the center part breaks it and scores when the stone's id equals
 * GameManager.stoneStartID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BottleCollider : MonoBehaviour
{
	public Bottle myBottle;
	public COLLIDETYPE colliderType;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Stone")) {
			int stID = other.gameObject.GetComponent<Stone> ().stoneID;

			switch (colliderType) {
			case COLLIDETYPE.LEFT:
				myBottle.OnHitLeftSide (stID);
				AudioManager.getInstance.PlayEffect (SOUNDEFFECT.BOTTLESIDEHIT);
				break;
			case COLLIDETYPE.RIGHT:
				myBottle.OnHitRightSide (stID);
				AudioManager.getInstance.PlayEffect (SOUNDEFFECT.BOTTLESIDEHIT);
				break;
			case COLLIDETYPE.CENTER:
				myBottle.OnHitBottle (stID);
				AudioManager.getInstance.PlayEffect (SOUNDEFFECT.BOTTLEBREAK);
				if (stID == GameManager.getInstance.stoneStartID) {
					// Setting the id to -1 stops it matching stoneStartID again, so each stone
					// adds to hitCount at most once.
					other.gameObject.GetComponent<Stone> ().stoneID = -1;
					GameManager.getInstance.hitCount += 1;
					GameManager.getInstance.NumberGenerator (GameManager.getInstance.hitCount, myBottle.slotIndex);
					GameManager.getInstance.UpdateScore (GameManager.getInstance.hitCount);
					// A hitCount of 2 or 3 shows GOOD and 5 or more shows PERFECT, while 1 or 4
					// shows nothing.
					if (GameManager.getInstance.hitCount == 2 || GameManager.getInstance.hitCount == 3) {
						GameManager.getInstance.ShowFeedback (FEEDBACK.GOOD);
					} else if (GameManager.getInstance.hitCount >= 5) {
						GameManager.getInstance.ShowFeedback (FEEDBACK.PERFECT);
					}
				}
				break;
			default:
				break;
			}
		}
	}
}
