/*
 * Steers one fish in a Vicsek-style flock, reading shared settings and the fish list from the
 * PlayButton on the object named PlayController. Start randomises the heading once. Each frame
 * AverageM2 takes the circular mean yaw of fish within Radius, including copies shifted across the
 * wrapping square; Vicsek moves along the current facing and sets yaw to that mean plus noise;
 * DragonQuestWorld wraps the position back into the square. Fish read each other's live
 * transforms, so fish updated earlier in the same frame contribute their new headings.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoidController : MonoBehaviour
{
    private float Speed = 0.03f;
    private float ObjDist = 1;
    private float Noise = 0.1f;

    private PlayButton ResetButton;
    private Transform rect;
	private GameObject playController;
    private PlayButton[] CloseButton;
    private Vector3 StoreRotation;
    private Vector3 AverageRotation;

    private bool Within;
    private Vector3 DefaultFishPos;
    private Vector3 RelativeFishPos;

    void Start()
    {
        DefaultData();
    }

    void Update()
    {
        CheckDistance();
        Vicsek();
        DragonQuestWorld();
    }

    private void DefaultData()
    {
        rect = GetComponent<Transform>();
        playController = GameObject.Find("PlayController");
		// GetComponent on a null result from Find throws if no PlayController object exists; every
		// later step reads ResetButton, so this must run before Update.
		ResetButton = playController.GetComponent<PlayButton>();
        StoreRotation = rect.localEulerAngles;
        // Noise is a full width in radians: Noise 1 gives a yaw offset uniform in about -28.6 to
        // 28.6 degrees.
        rect.localEulerAngles = StoreRotation + new Vector3(0, Mathf.Rad2Deg * Random.Range((-ResetButton.Noise / 2f), ResetButton.Noise / 2f), 0);
        
    }

    private void Vicsek()
    {
        // Moves along the facing set in the previous frame; the heading set below only affects the
        // next frame's move.
        rect.position += transform.forward * ResetButton.Speed;
        rect.localEulerAngles = AverageRotation + new Vector3(0, Mathf.Rad2Deg * Random.Range((-ResetButton.Noise / 2f), ResetButton.Noise / 2f), 0);
    }

    private void CheckDistance()
    {
        AverageM2();
    }

    private void AverageM1()
    {
        AverageRotation = Vector3.zero;
        int numNeighbours = 0;
        for (int i = 0; i < ResetButton.ActuallyNumFish; i++)
        {
            if (Vector3.Distance(rect.position, ResetButton.allFish[i].transform.position) <= ResetButton.Radius)
            {

                // Sums raw Euler degrees, so headings of 350 and 10 average to 180, where
                // AverageM2 gives 0.
                AverageRotation += ResetButton.allFish[i].transform.localEulerAngles;
                ++numNeighbours;

            }
        }

        AverageRotation = new Vector3(0, AverageRotation.y / numNeighbours, 0);
        Debug.Log("角度" + (AverageRotation.y / numNeighbours));
    }

    private void AverageM2()
    {
        AverageRotation = Vector3.zero;
        float sumCos = 0, sumSin = 0;
        float averageCos = 0, averageSin = 0;
        int numNeighbours = 0;
       
        for (int i = 0; i < ResetButton.ActuallyNumFish; i++)
        {
            if (WideDistance(ResetButton.Radius,i))
            {
                Vector3 rot = ResetButton.allFish[i].transform.localEulerAngles;
                // Averaging unit vectors instead of degrees handles the wrap at 360: 350 and 10
                // give a sine sum near 0 and a positive cosine sum, so Atan2 returns 0.
                sumCos += Mathf.Cos(Mathf.Deg2Rad * rot.y);
                sumSin += Mathf.Sin(Mathf.Deg2Rad * rot.y);
                ++numNeighbours;

            }
        }

        averageCos = sumCos / numNeighbours;
        averageSin = sumSin / numNeighbours;

        float rotY =  Mathf.Atan2(averageSin, averageCos) * Mathf.Rad2Deg;
        AverageRotation = new Vector3(0,rotY,0);
    }


    /// <summary>
    /// Tests fish j and its eight copies shifted by twice tankSize in x, z and both, so fish near
    /// opposite edges count as close: with tankSize 50, fish at x 45 and -45 are 90 apart, but the
    /// copy at 55 is 10 away. Returns at the first copy within Radius.
    /// </summary>
    private bool WideDistance(float dis, int j)
    {
        Within = false;
        DefaultFishPos = ResetButton.allFish[j].transform.position;
        RelativeFishPos = DefaultFishPos;
        if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
			return Within;
		}

		RelativeFishPos.x = DefaultFishPos.x + 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
            return Within;
		}

        RelativeFishPos.x = DefaultFishPos.x - 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
            return Within;
		}

        // x still holds the minus shift from the previous test and must be reset before the z-only
        // copies.
        RelativeFishPos.x = DefaultFishPos.x;
        RelativeFishPos.z = DefaultFishPos.z + 2 * ResetButton.tankSize;
        if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
            return Within;
		}

        RelativeFishPos.z = DefaultFishPos.z - 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
            return Within;
		}

		RelativeFishPos.x = DefaultFishPos.x + 2 * ResetButton.tankSize;
		RelativeFishPos.z = DefaultFishPos.z + 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
            return Within;
		}

		RelativeFishPos.x = DefaultFishPos.x - 2 * ResetButton.tankSize;
		RelativeFishPos.z = DefaultFishPos.z + 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
            return Within;
		}

		RelativeFishPos.x = DefaultFishPos.x + 2 * ResetButton.tankSize;
		RelativeFishPos.z = DefaultFishPos.z - 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
			return Within;
		}

		RelativeFishPos.x = DefaultFishPos.x - 2 * ResetButton.tankSize;
		RelativeFishPos.z = DefaultFishPos.z - 2 * ResetButton.tankSize;
		if (Vector3.Distance(rect.position, RelativeFishPos) <= ResetButton.Radius)
		{
			Within = true;
			return Within;
		}

        return Within;
    }

    /// <summary>
    /// Wraps one axis at a time by one period and flattens y to 0: with tankSize 50, x 52 becomes
    /// -48, while x 160 becomes 60 and stays outside after a single call.
    /// </summary>
    private void DragonQuestWorld()
    {
        if (rect.position.x > ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x - 2 * ResetButton.tankSize, 0, rect.position.z);
        }
         if (rect.position.x < -ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x + 2 * ResetButton.tankSize, 0, rect.position.z);
        }
        if (rect.position.z > ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x, 0, rect.position.z - 2 * ResetButton.tankSize);
        }
        if (rect.position.z < -ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x, 0, rect.position.z + 2 * ResetButton.tankSize);
        }
    }
}
