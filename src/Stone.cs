/*
 * Thrown projectile that spins every frame and reacts to tagged triggers. Entering a Wall trigger
 * turns on Rigidbody gravity so it falls. Entering a Bottom trigger destroys it and, unless its ID
 * is -1, resets the hit count.
 */
using UnityEngine;
public enum COLLIDETYPE { LEFT,RIGHT,CENTER}
public class Stone : MonoBehaviour
{
    public bool isThrowable = true;
    public Transform target;


    private bool isUsingGravity;
    public int stoneID;
    void OnEnable()
    {
        
    }

    void Awake()
    {
        if (isThrowable)
        {
        }
    }


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Spins 120 degrees per second about each axis through its own centre; scaling by
        // deltaTime keeps the speed independent of frame rate.
        transform.RotateAround(transform.position, Vector3.right, 120 * Time.deltaTime);
        transform.RotateAround(transform.position, Vector3.up, 120 * Time.deltaTime);
    }


    void DestoryThisObject()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Wall"))
        {
            GetComponent<Rigidbody>().useGravity = true;
            isUsingGravity = true;
        }else if(other.CompareTag("Bottom"))
        {
            DestoryThisObject();
            // Stones created by StoneThrower get positive IDs from an incremented counter, so only
            // a stone with ID -1 skips this reset.
            if (stoneID != -1)
            {
                GameManager.getInstance.hitCount = 0;
            }
        }
    }
}
