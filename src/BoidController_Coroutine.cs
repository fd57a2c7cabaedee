/*
 * Moves one boid by a Vicsek-style rule on a square tank that wraps at its edges. Each frame it
 * takes the mean heading of the fish within the interaction radius, counting copies shifted across
 * the edges, then adds random yaw noise, steps forward and wraps its position. Its parameters and
 * the fish list are read live from the PlayButton_Coroutine component on the object named
 * PlayController_Coroutine.
 */
using UnityEngine;

public class BoidController_Coroutine : MonoBehaviour
{
    private PlayButton_Coroutine ResetButton;
    private Transform rect; 

    private GameObject playController; 

    private PlayButton_Coroutine[] CloseButton;

    private float Speed = 0.03f;
    private float ObjDist = 1.0f;  
    private float Noise = 0.1f;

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
        // Order matters: CheckDistance fills AverageRotation, Vicsek then moves and turns the
        // boid, and DragonQuestWorld wraps the new position.
        CheckDistance();
        Vicsek();
        DragonQuestWorld(); 
    }

    private void DefaultData()
    {
        rect = GetComponent<Transform>();
        // The controller is found by name once and cached; its values are read again every frame,
        // so changes there apply on the next Update.
        playController = GameObject.Find("PlayController_Coroutine");
        ResetButton = playController.GetComponent<PlayButton_Coroutine>();
        StoreRotation = rect.localEulerAngles;

        // Random starting yaw of up to half the noise in radians, converted to degrees; Noise 0.1
        // gives at most about ±2.9°.
        rect.localEulerAngles = StoreRotation + new Vector3(0, Mathf.Rad2Deg * Random.Range(-ResetButton.Noise / 2, ResetButton.Noise / 2), 0);
    }
    private void Vicsek()
    {
        // Scaled by Time.deltaTime, so Speed is in units per second; the move still uses the
        // previous heading, because the new one is set after it.
        rect.position += transform.forward * ResetButton.Speed * Time.deltaTime;
        //移動平均
        rect.localEulerAngles = AverageRotation + new Vector3(0, Mathf.Rad2Deg * Random.Range(-ResetButton.Noise / 2, ResetButton.Noise / 2), 0);
    }
    private void CheckDistance()
    {
        AverageM2(); 
    }
    /// <summary>
    /// Arithmetic mean of raw Euler y angles over fish in range by direct distance only, so 350°
    /// and 10° average to 180°.
    /// </summary>
    private void AverageM1()
    {
        AverageRotation = Vector3.zero;
        int sum = 0;
        for (int i = 0; i < ResetButton.ActuallyNumFish; i++)
        {
            if (Vector3.Distance(rect.position, ResetButton.allFish[i].transform.position) <= (ResetButton.Radius))
            {
                //平均値計算
                AverageRotation += ResetButton.allFish[i].transform.localEulerAngles;
                sum++;
            }
        }
        //合計角度÷さざなみ内の魚の角度
        AverageRotation = new Vector3(0, AverageRotation.y / sum, 0);
        Debug.Log("角度" + AverageRotation.y / sum);
    }

    /// <summary>
    /// Circular mean: each neighbour heading becomes a unit vector (cos, sin), the vectors are
    /// summed and Atan2 turns the sum back into an angle, so 350° and 10° give 0° rather than 180°.
    /// </summary>
    private void AverageM2()
    {
        AverageRotation = Vector3.zero;
        float sumSin = 0.0f;
        float sumCos = 0.0f; 

        float Avgsin = 0.0f;
        float Avgcos = 0.0f;
        int k = 0;

        for (int i = 0; i < ResetButton.ActuallyNumFish; i++)
        {
            if (WideDistance(ResetButton.Radius, i))
            {
                Vector3 rot = ResetButton.allFish[i].transform.localEulerAngles;
                sumCos += Mathf.Cos(Mathf.Deg2Rad * rot.y);
                sumSin += Mathf.Sin(Mathf.Deg2Rad * rot.y);
                k++;
            }
        }
        Avgsin = sumSin / k;
        Avgcos = sumCos / k;
        // Dividing by k leaves the Atan2 angle unchanged for positive k; the result lies in
        // -180..180 degrees.
        float angle = Mathf.Atan2(Avgsin, Avgcos)*Mathf.Rad2Deg;

        AverageRotation = new Vector3(0, angle, 0);
    }

    /// <summary>
    /// Tests whether fish j is within dis on the wrapped tank, whose period is 2 × tankSize on x
    /// and z, trying the fish's own position and then its copies shifted along x, z and both, and
    /// returning true at the first copy in range. Example: with tankSize 2.5, a boid at x 2.4 and a
    /// fish at x -2.4 are 4.8 apart directly, but the copy at 2.6 is 0.2 away.
    /// </summary>
    bool WideDistance(float dis, int j)
    {
        Within = false;
        DefaultFishPos = ResetButton.allFish[j].transform.position;
        RelativeFishPos = DefaultFishPos; 

        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }

        //X方向
        RelativeFishPos.x = DefaultFishPos.x + (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }
        RelativeFishPos.x = DefaultFishPos.x - (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }

        //Z方向
        RelativeFishPos.x = DefaultFishPos.x;
        RelativeFishPos.z = DefaultFishPos.z + (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }
        RelativeFishPos.z = DefaultFishPos.z - (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }

        //X方向＋Z方向
        //+
        RelativeFishPos.x = DefaultFishPos.x + (2 * ResetButton.tankSize);
        RelativeFishPos.z = DefaultFishPos.z + (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }
        //ー
        RelativeFishPos.x = DefaultFishPos.x - (2 * ResetButton.tankSize);
        RelativeFishPos.z = DefaultFishPos.z + (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }
        //+
        RelativeFishPos.x = DefaultFishPos.x + (2 * ResetButton.tankSize);
        RelativeFishPos.z = DefaultFishPos.z - (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }
        //ー
        RelativeFishPos.x = DefaultFishPos.x - (2 * ResetButton.tankSize);
        RelativeFishPos.z = DefaultFishPos.z - (2 * ResetButton.tankSize);
        if (Vector3.Distance(rect.position, RelativeFishPos) <= dis)
        {
            Within = true;
            return Within;
        }

        return Within;
    }

    /// <summary>
    /// Moves a boid that has left -tankSize..tankSize back by one period of 2 × tankSize on that
    /// axis, and sets y to 0; with tankSize 2.5, x 2.6 becomes -2.4.
    /// </summary>
    private void DragonQuestWorld()
    {
        if (rect.position.x > ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x - (2 * ResetButton.tankSize), 0f, rect.position.z);
        }
        if (rect.position.x < -ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x + (2 * ResetButton.tankSize), 0f, rect.position.z);
        }

        if (rect.position.z > ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x, 0f, rect.position.z - (2 * ResetButton.tankSize));
        }
        if (rect.position.z < -ResetButton.tankSize)
        {
            rect.position = new Vector3(rect.position.x, 0f, rect.position.z + (2 * ResetButton.tankSize));
        }
    }

}
