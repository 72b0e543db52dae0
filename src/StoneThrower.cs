using UnityEngine;
public class StoneThrower : MonoBehaviour
{
    public float throwSpeed;
    public GameObject stonePrefab;
    private float startTime;
    private Vector3 startPoint, endPoint;
    private Vector3 initialTouchPos = Vector3.zero;
    private float factor = 10.0f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(transform.position, Vector3.right, 70 * Time.deltaTime);
        transform.RotateAround(transform.position, Vector3.up, 70 * Time.deltaTime);
    }

    private void OnMouseDown()
    {
        startTime = Time.time;
        startPoint = Input.mousePosition;
        // ScreenToWorldPoint needs the depth from the camera, taken here along z.
        startPoint.z = transform.position.z - Camera.main.transform.position.z;
        startPoint = Camera.main.ScreenToWorldPoint(startPoint);

    }

    private void OnMouseUp()
    {
        Vector3 releasePoint = Input.mousePosition;
        releasePoint.z = transform.position.z - Camera.main.transform.position.z;
        releasePoint = Camera.main.ScreenToWorldPoint(releasePoint);
        Vector3 direction = releasePoint - startPoint;
        // The swipe length becomes z. Dividing by the hold time gives units per second, and only x
        // reaches the stone. A release in the frame of the press counts as one frame held.
        direction.z = direction.magnitude;
        direction = direction / Mathf.Max(Time.time - startTime, Time.deltaTime);

        // No stones are thrown once time is up, though the swipe is still measured.
        if (!GameManager.getInstance.isTimesUp)
        {
            AudioManager.getInstance.PlayEffect(SOUNDEFFECT.SWIPE);
            GameObject newstone;
            newstone = Instantiate(stonePrefab, transform.position, Quaternion.identity);

            // Incremented first so every thrown stone gets a fresh positive id.
            GameManager.getInstance.stoneStartID++;
            newstone.GetComponent<Stone>().stoneID = GameManager.getInstance.stoneStartID;

            // x is negated to match the scene's facing. y and z scale by the fixed physics step, not the
            // frame's time, so a throw is the same at any frame rate.
            newstone.GetComponent<Rigidbody>().velocity = new Vector3(direction.x * -1f, Time.fixedDeltaTime * 330f, throwSpeed * Time.fixedDeltaTime);
        }
    }



   

  
    
}
