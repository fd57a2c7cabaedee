/*
 * Runs a Vicsek-style flock of ActuallyNumFish agents in a square that wraps at plus and minus
 * tankSize, keeping state in arrays and copying it to the spawned objects once per frame. Start
 * spawns the fish, copies their transforms into PrePos and PreDir and starts the step counter.
 * Each frame Real runs ScaleDefalutValue sweeps. For each fish it takes the circular mean heading
 * of neighbours within Radius, moves along it, wraps, and commits the result at once, so later
 * fish in the same sweep already see the new state. After each fish it also advances the counter
 * and recomputes the order parameter, which is summed over a counter window and averaged once.
 */
using UnityEngine;

public class Vanila_Boid : MonoBehaviour
{

    [Header("粒子数")]
    [SerializeField]
    static int numFish = 10000;

    public GameObject[] allFish = new GameObject[numFish];

    private Vector3[] PrePos = new Vector3[numFish];
    private Vector3[] NextPos = new Vector3[numFish];
    private Vector3[] PreDir = new Vector3[numFish];
    private Vector3[] NextDir = new Vector3[numFish];

    public GameObject fishPrefab = default;
    public int ActuallyNumFish;
    public float tankSize;
    public float Radius;
    public float Speed;
    public float Noise;
    private Vector3 AverageRotation;

    private bool Within;
    private Vector3 DefaultFishPos;
    private Vector3 RelativeFishPos;

    public int ScaleDefalutValue;

    /// <summary>
    /// Counts fish updates rather than frames: with 100 fish and ScaleDefalutValue 10 it grows by
    /// 1000 per frame, reaching minOP after 300 frames.
    /// </summary>
    private int time;
    private int minOP = 300000;
    private int MaxOP = 600000;

    private bool startCount;


    private float OP;
    private float SumOP;
    private float AverageOP;
    private int FlameOP;
    private bool Calc = true;

    void Start()
    {
        CreateObject();
        StartPosition();
        startCount = true;
        Timer(startCount);

        SumOP = 0;
        OP = 0;
        AverageOP = 0;
    }

    void Update()
    {
        Real();
        draw();
    }

    public void Timer(bool state)
    {
        if (state) { time++; }
        else { time = 0; }

        // Sums the order parameter while time is in [minOP, MaxOP). At exactly MaxOP neither
        // branch runs, and the first count above it averages only once, since that clears Calc.
        if(time >= minOP && time < MaxOP) { CalcSumOrder(); }
        
        if (time > MaxOP && Calc) { CalcAveOrder(); }

    }

    private void draw()
    {
        for (int i = 0; i < ActuallyNumFish; i++)
        {
            allFish[i].transform.position = PrePos[i];
            // Only ActuallyNumFish entries are copied, once per frame after all sweeps.
            allFish[i].transform.localEulerAngles = PreDir[i];
        }
    }


    private void CreateObject()
    {

        Transform tf = new GameObject("Boids").transform;

        for (int i = 0; i < ActuallyNumFish; i++)
        {
            Vector3 pos = new Vector3(Random.Range(-tankSize, tankSize), 0, Random.Range(-tankSize, tankSize));
            // Integer Random.Range excludes its maximum, so starting yaws are whole degrees from
            // -180 to 179.
            allFish[i] = Instantiate(fishPrefab, Vector3.zero, Quaternion.Euler(0, Random.Range(-180, 180), 0));
            allFish[i].transform.SetParent(tf);
            // Scales child index 1 with the tank: tankSize 500 gives (9, 6, 1), tankSize 250 gives
            // (4.5, 3, 1); the prefab needs at least two children.
            allFish[i].transform.GetChild(1).gameObject.transform.localScale = new Vector3(9 * (tankSize / 500f), 6 * (tankSize / 500f), 1);
            allFish[i].transform.position = tf.transform.position + pos;
        }
    }

    private void StartPosition()
    {
        for (int i = 0; i < ActuallyNumFish; i++)
        {
            PrePos[i] = allFish[i].transform.position;
            PreDir[i] = allFish[i].transform.localEulerAngles;
        }
    }

    private void Real()
    {
        for (int j = 0; j < ScaleDefalutValue; j++)
        {
            for (int i = 0; i < ActuallyNumFish; i++)
            {
                CheckDistance(i);
                Vicsek(i);
                DragonQuestWorld(i);
                // Committing before the next fish is processed makes each sweep sequential: fish
                // after i see fish i's new position and heading.
                PrePos[i] = NextPos[i];
                PreDir[i] = NextDir[i];
                // Timer runs before OrderParameter, so each summed value is the one computed after
                // the previous fish.
                Timer(startCount);
                OrderParameter(startCount);
            }
        }
    }


    private void Vicsek(int j)
    {
        // Yaw θ gives velocity (sin θ, 0, cos θ); the move uses the mean heading without noise,
        // which only enters the stored heading.
        Vector3 velocity = Quaternion.Euler(AverageRotation) * Vector3.forward;
        NextPos[j] = PrePos[j] + Speed * velocity;
        // Noise is uniform over ±Noise/2 radians, converted to degrees by Mathf.Rad2Deg.
        NextDir[j] = AverageRotation + new Vector3(0, Mathf.Rad2Deg * Random.Range((-Noise / 2f), Noise / 2f), 0);
    }




    private void CheckDistance(int j)
    {
        AverageM2(j);
    }


    private void AverageM2(int j)
    {
        AverageRotation = Vector3.zero;
        float sumCos = 0, sumSin = 0;
        float averageCos = 0, averageSin = 0;
        int numNeighbours = 0;
       
    

        for (int k = 0; k < ActuallyNumFish; k++)
        {
            // Fish j is always its own neighbour when Radius is not negative, so the count is at
            // least one.
            if (WideDistance(Radius, j,k))
            {
                sumCos += Mathf.Cos(Mathf.Deg2Rad * PreDir[k].y);
                sumSin += Mathf.Sin(Mathf.Deg2Rad * PreDir[k].y);
                ++numNeighbours;

            }
        }

       
            averageCos = sumCos / numNeighbours;
            averageSin = sumSin / numNeighbours;
  

        float rotY =  Mathf.Atan2(averageSin, averageCos) * Mathf.Rad2Deg;
        AverageRotation = new Vector3(0,rotY,0);
    }


    private bool WideDistance(float dis, int j,int k)
    {
        Within = false;
        // Shifts fish j rather than fish k; the distance is the same either way.
        DefaultFishPos = PrePos[j];
        RelativeFishPos = DefaultFishPos;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x + 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x - 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x;
        RelativeFishPos.z = DefaultFishPos.z + 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.z = DefaultFishPos.z - 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x + 2 * tankSize;
        RelativeFishPos.z = DefaultFishPos.z + 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x - 2 * tankSize;
        RelativeFishPos.z = DefaultFishPos.z + 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x + 2 * tankSize;
        RelativeFishPos.z = DefaultFishPos.z - 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x - 2 * tankSize;
        RelativeFishPos.z = DefaultFishPos.z - 2 * tankSize;
        if (Vector3.Distance(PrePos[k], RelativeFishPos) <= Radius)
        {
            Within = true;
            return Within;
        }

        return Within;
    }



    private void DragonQuestWorld(int j)
    {
        // Each axis is shifted by at most one period per call, and y is reset to 0.
        if (NextPos[j].x > tankSize)
        {
            NextPos[j] = new Vector3(NextPos[j].x - 2 * tankSize, 0, NextPos[j].z);
        }
        if (NextPos[j].x < -tankSize)
        {
            NextPos[j] = new Vector3(NextPos[j].x + 2 * tankSize, 0, NextPos[j].z);
        }
        if (NextPos[j].z > tankSize)
        {
            NextPos[j] = new Vector3(NextPos[j].x, 0, NextPos[j].z - 2 * tankSize);
        }
        if (NextPos[j].z < -tankSize)
        {
            NextPos[j] = new Vector3(NextPos[j].x, 0, NextPos[j].z + 2 * tankSize);
        }
    }

    private void OrderParameter(bool state)
    {
        float sumCos = 0, sumSin = 0;

        if (state)
        {
            for (int i = 0; i < ActuallyNumFish; i++)
            {
                sumCos = sumCos + Mathf.Cos(Mathf.Deg2Rad * PreDir[i].y);
            }
            for (int i = 0; i < ActuallyNumFish; i++)
            {
                sumSin = sumSin + Mathf.Sin(Mathf.Deg2Rad * PreDir[i].y);
            }

            // Length of the mean unit heading: all fish aligned gives 1, and two fish at 0 and 180
            // degrees give 0.
            OP = (1f / ActuallyNumFish) * Mathf.Sqrt(sumCos * sumCos + sumSin * sumSin);

        }


    }

    private void CalcSumOrder() {
        SumOP += OP;
        FlameOP++;
    }

    private void CalcAveOrder()
    {
        AverageOP = SumOP / FlameOP;
        Debug.Log(FlameOP);
        Debug.Log(AverageOP);
        // Clearing Calc stops later counts above MaxOP from averaging again; the sums are reset as
        // well.
        Calc = false;
        SumOP = 0;
        FlameOP = 0;
    }

}
