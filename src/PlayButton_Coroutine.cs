/*
 * Runs a two-dimensional Vicsek flocking simulation on the XZ plane with wrap-around borders,
 * driven by UI input fields, and measures how aligned the fish are. Method parses the fields,
 * rebuilds the fish, copies their start poses into PrePos and PreDir, and starts the step counter.
 * Update then runs Scale steps per frame through Real and copies the result to the transforms in
 * draw. Each step reads only the Pre arrays and writes the Next arrays, then copies Next into Pre,
 * so all fish move together. Timer averages the order parameter over a step window; the average is
 * plotted against noise and kept as a CSV row that SaveButton writes out.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayButton_Coroutine : MonoBehaviour
{
    public GameObject fishPrefab;
    [Header("粒子数")]
    [SerializeField]
    private static int numFish = 10000;
    /// <summary>
    /// numFish fixes the length of allFish and of every per-fish array. ActuallyNumFish is capped
    /// at NmaxValue, which is also 10000, so the loops that run to ActuallyNumFish stay in range.
    /// </summary>
    public GameObject[] allFish = new GameObject[numFish];
    [SerializeField]
    public InputField NumSlider;
    [SerializeField]
    private Text Numtext;
    private int NmaxValue = 10000;
    private int NminValue = 0;
    private int NDefalutValue = 100;
    /// <summary>
    /// This is the number of live fish, and every per-step loop runs up to it.
    /// </summary>
    public int ActuallyNumFish = 0;

    [Header("領域サイズ")]
    public Camera m_OrthographicCamera;
    [SerializeField]
    private InputField SizeSlider;
    [SerializeField]
    private Text Sizetext;
    private float SmaxValue = 100f;
    private float SminValue = 0f;
    private float SDefalutValue = 5f;
    /// <summary>
    /// tankSize is a half width: positions run from -tankSize to tankSize on both x and z.
    /// </summary>
    public float tankSize = 0f;

    [Header("速度")]
    [SerializeField]
    private InputField SpeedSlider;
    [SerializeField]
    private Text Speedtext;
    private float SpeedmaxValue = 0.1f;
    private float SpeedminValue = 0f;
    private float SpeedDefalutValue = 0.03f;
    public float Speed = 0f;

    [Header("相互作用半径")]
    [SerializeField]
    private InputField RadiusSlider;
    [SerializeField]
    private Text Radiustext;
    private float RadiusmaxValue = 3f;
    private float RadiusminValue = 0f;
    private float RadiusDefalutValue = 1f;
    public float Radius = 0f;
    /// <summary>
    /// Holds Radius squared, set in Method, so neighbour tests compare squared lengths without a
    /// square root.
    /// </summary>
    [SerializeField]
    private float sqrMagnitude;

    [Header("ノイズ強度")]
    [SerializeField]
    private InputField NoiseSlider;
    [SerializeField]
    private Text Noisetext;
    private float NoisemaxValue = 5f;
    private float NoiseminValue = 0f;
    private float NoiseDefalutValue = 0.1f;
    public float Noise = 0f;

    /// <summary>
    /// Counts simulation steps, not frames or seconds; with Scale 2 it rises by 2 each frame.
    /// </summary>
    private int time = 0;
    private bool startCount = false;
    [SerializeField]
    private Text Timetext;

    /// <summary>
    /// Together with MaxOP, this bounds the step window over which the order parameter is averaged.
    /// </summary>
    [SerializeField]
    private int minOP = 500;
    [SerializeField]
    private int MaxOP = 1000;

    [Header("倍速")]
    [SerializeField]
    private Slider ScaleSlider;
    [SerializeField]
    private Text Scaletext;

    private int ScalemaxValue = 100;
    private int ScaleminValue = 0;
    private int ScaleDefalutValue = 2;
    public int Scale;

    [Header("秩序変数")]
    [SerializeField]
    private Text Ordertext;
    [SerializeField]
    private Text AverageOPText;
    private float OP = 0;
    private float SumOP = 0;
    private float AverageOP = 0;
    /// <summary>
    /// FlameOP counts the steps summed into SumOP, and Timer averages only when it is above zero.
    /// </summary>
    private int FlameOP = 0;
    /// <summary>
    /// Stays true until the current run's average has been taken once.
    /// </summary>
    private bool Calc = true;

    [Header("フレームレート")]
    [SerializeField]
    private int frameCount = 0;  //フレーム数をカウント
    private float prevTime = 0;      //前の時間
    private float fps = 0;           //fps値

    /// <summary>
    /// These three fields are scratch state for WideDistance and are rewritten on every call.
    /// </summary>
    private Vector3 DefaultFishPos;
    private Vector3 RelativeFishPos;
    private bool Within = false;
    /// <summary>
    /// The Pre arrays hold the current step and the Next arrays the step being built; NextFlame
    /// copies Next into Pre.
    /// </summary>
    private Vector3[] PrePos = new Vector3[numFish];
    private Vector3[] NextPos = new Vector3[numFish];
    private Vector3[] PreDir = new Vector3[numFish];
    private Vector3[] NextDir = new Vector3[numFish];
    /// <summary>
    /// Holds each fish's mean neighbour heading as an Euler y angle, filled by AverageM2.
    /// </summary>
    private Vector3[] AverageRotation = new Vector3[numFish];
    [SerializeField]
    private bool StopState = false;

    [Header("グラフ")]
    [SerializeField]
    private RectTransform Graph;
    [SerializeField]
    private GameObject Point;

    [Header("RGB")]
    [SerializeField]
    private int red = 0;
    [SerializeField]
    private int Green = 0;
    [SerializeField]
    private int Blue = 0;
    public InputField inputFieldRed;
    public InputField inputFieldGreen;
    public InputField inputFieldBlue;

    /// <summary>
    /// Plots and list each gain one entry per finished average, so DeleteData can drop the last of
    /// both together.
    /// </summary>
    [SerializeField]
    private List<GameObject> Plots = new List<GameObject>();


    [Header("記録")]
    [SerializeField]
    private Text LogText;
    [SerializeField]
    private Scrollbar Vertical;
    private List<string> list = new List<string>();


    public InputField inputName;
    public InputField inputPath;
    private StreamWriter sw;

    [Header("計測区間")]
    public InputField inputFieldMinTime;
    public InputField inputFieldMaxTime;
    public Text minOPtext;
    public Text MaxOPtext;

    /// <summary>
    /// Start applies the slider to Scale, fills the fields with defaults and sets time to 0; no
    /// fish exist until Method runs.
    /// </summary>
    void Start()
    {
        TimeScale();
        ResetSlider();
        Timer(startCount);

    }

    void Update()
    {
        if(StopState == false)
        {
            Real();
            draw();
            // Scale is read after stepping, so a slider change takes effect on the next frame.
            TimeScale();
        }
    }
    public void Stop()
    {       
        if(StopState == true)
        {
            StopState = false;
        }
        else if(StopState == false)
        {
            StopState = true;
        }        
    }

    private void draw()
    {
        // Runs once per frame, after all substeps, so the transforms show only the last step's
        // state.
        for (int i = 0; i < ActuallyNumFish; i++)
        {
            allFish[i].transform.position = PrePos[i];
            allFish[i].transform.localEulerAngles = PreDir[i];
        }
    }

    private void Real()
    {
        // Each frame runs Scale full steps; if Scale is 0, nothing moves and time does not
        // advance.
        for (int t = 0; t < Scale; t++)
        {
            //近傍粒子の方向を平均する
            for (int j = 0; j < ActuallyNumFish; j++)
            {
                // The four passes each finish before the next begins. The averages read only
                // PrePos and PreDir, which NextFlame overwrites last, so every fish in a step sees
                // the same old state.
                CheckDistance(j);
            }

            //Vicsekモデルに基づく魚の動作
            for (int j = 0; j < ActuallyNumFish; j++)
            {
                Vicsek(j);
            }

            //ドラクエワールド
            for (int j = 0; j < ActuallyNumFish; j++)
            {
                // Wrapping before the copy keeps PrePos inside the tank, which WideDistance's
                // single ±2·tankSize shifts depend on.
                DragonQuestWorld(j);
            }

            //Next→Preとすることで次フレームの計算に入る
            for (int j = 0; j < ActuallyNumFish; j++)
            {
                NextFlame(j);
            }

            // The order parameter and Timer run once per substep, so the measuring window counts
            // steps, not frames.
            OrderParameter(startCount);
            Timer(startCount);
        }
    }

    private void Vicsek(int j)
    {
        // Euler (0, y, 0) applied to forward gives (sin y, 0, cos y), a unit heading in the XZ
        // plane.
        Vector3 vec = Quaternion.Euler(NextDir[j]) * Vector3.forward;
        // This moves by Speed along the heading that the previous step left in NextDir, before the
        // next line replaces that heading.
        NextPos[j] = PrePos[j] + Speed * vec;
        // The noise is uniform in radians and then converted to degrees; for example, Noise 0.1
        // gives up to ±0.05 rad, about ±2.86°.
        NextDir[j] = AverageRotation[j] + new Vector3(0f, Mathf.Rad2Deg * UnityEngine.Random.Range(-Noise / 2, Noise / 2), 0f);
    }

    private void CheckDistance(int j)
    {
        AverageM2(j);
    }

    private void AverageM2(int j)
    {
        AverageRotation[j] = Vector3.zero; //＝(0,0,0)

        float sumSinTheta = 0f;
        float sumCosTheta = 0f;
        float averageCosTheta = 0f;
        float averageTheta = 0f;
        int SumWithin = 0;

        for (int k = 0; k < ActuallyNumFish; k++)
        {
            // Fish j always counts itself, because its distance of 0 is within sqrMagnitude, so
            // SumWithin is at least 1.
            if (WideDistance(sqrMagnitude, j, k))
            {
                sumCosTheta += Mathf.Cos(Mathf.Deg2Rad * PreDir[k].y);
                sumSinTheta += Mathf.Sin(Mathf.Deg2Rad * PreDir[k].y);
                SumWithin += 1;
            }
        }

        averageCosTheta = sumCosTheta / SumWithin;
        // This is a circular mean taken through atan2 of the summed sines and cosines. For
        // headings of 350° and 10° it gives 0°, where a plain average would give 180°.
        averageTheta = Mathf.Atan2(sumSinTheta / SumWithin, averageCosTheta) * Mathf.Rad2Deg;
        AverageRotation[j] = new Vector3(0f, averageTheta, 0f);
    }

    private void NextFlame(int j)
    {
        PrePos[j] = NextPos[j];
        PreDir[j] = NextDir[j];
    }

    //距離
    private bool WideDistance(float dis, int j, int k)
    {
        // Tests whether fish k lies within the squared distance dis of fish j or of any of j's
        // eight copies shifted by ±2·tankSize on x, z or both, which makes the tank wrap around.
        // It returns on the first match.
        Within = false;
        DefaultFishPos = PrePos[j];
        Vector3 relativeVector = Vector3.zero;

        RelativeFishPos = DefaultFishPos;
        // First comes the direct check with no shift.
        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }


        // Example with tankSize 2.5: for j at x = 2.4 and k at x = -2.4, the direct gap is 4.8,
        // but the -5 shift below puts j at -2.6, only 0.2 from k.
        RelativeFishPos.x = DefaultFishPos.x + 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x - 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        // x is reset before the z shifts, so these two checks move along z only.
        RelativeFishPos.x = DefaultFishPos.x;
        RelativeFishPos.z = DefaultFishPos.z + 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.z = DefaultFishPos.z - 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        // The last four checks cover the diagonal copies, shifted on both axes.
        RelativeFishPos.x = DefaultFishPos.x + 2f * tankSize;
        RelativeFishPos.z = DefaultFishPos.z + 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x - 2f * tankSize;
        RelativeFishPos.z = DefaultFishPos.z + 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x + 2f * tankSize;
        RelativeFishPos.z = DefaultFishPos.z - 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        RelativeFishPos.x = DefaultFishPos.x - 2f * tankSize;
        RelativeFishPos.z = DefaultFishPos.z - 2f * tankSize;

        relativeVector = PrePos[k] - RelativeFishPos;

        if (relativeVector.sqrMagnitude <= dis)
        {
            Within = true;
            return Within;
        }

        return Within;
    }

    private void DragonQuestWorld(int j)
    {

        // Each axis wraps by one tank width; y is forced to 0. For example, with tankSize 2.5, x =
        // 2.53 becomes -2.47. One wrap is enough while a step moves less than 2·tankSize.
        if (NextPos[j].x > tankSize)
        {
            NextPos[j] = new Vector3((NextPos[j].x - 2f * tankSize), 0f, NextPos[j].z);
        }
        else if (NextPos[j].x < -tankSize)
        {
            NextPos[j] = new Vector3((NextPos[j].x + 2f * tankSize), 0f, NextPos[j].z);
        }
        if (NextPos[j].z > tankSize)
        {
            NextPos[j] = new Vector3(NextPos[j].x, 0f, NextPos[j].z - 2f * tankSize);
        }
        else if (NextPos[j].z < -tankSize)
        {
            NextPos[j] = new Vector3(NextPos[j].x, 0f, NextPos[j].z + 2f * tankSize);
        }
    }

    /// <summary>
    /// Called once per step while running. Sums the order from step minOP up to MaxOP-1, then, if a
    /// step was summed, averages once after time passes MaxOP. Calc stops it repeating until the
    /// next run.
    /// </summary>
    public void Timer(bool state)
    {
        if (state == true)
        {
            time++;
            Timetext.text = time.ToString();
        }
        else
        {
            time = 0;
        }
        // With minOP 500 and MaxOP 1000, steps 500 to 999 are summed, which is 500 samples.
        if (time >= minOP && time < MaxOP)
        {
            CalcSumOrder();
        }

        // At time equal to MaxOP, nothing happens; the average is taken at the next step, 1001 in
        // the example above.
        if (time > MaxOP && Calc == true && FlameOP > 0)
        {
            CalcAveOrder();
        }
    }

    public void ResetFlameOrigin()
    {
        frameCount = 0;   //フレーム数をゼロにする
        prevTime = 0.0f;  //前回の記録時間をゼロにする
    }

    public void FlameRate()
    {
        frameCount += 1;                       //カウントを1プラス
        // The local time here is the number of seconds since the last measurement, separate from
        // the step counter field.
        float time = Time.realtimeSinceStartup - prevTime;  //プレイ開始時点を差っ引いて実測時間とする

        if (time >= 0.2f)  //0.2秒以上がたった場合、fpsを再計算する
        {
            // For example, 12 frames over 0.2 s gives 60 fps.
            fps = frameCount / time;
            frameCount = 0;  //フレーム数をゼロに戻す
            prevTime = Time.realtimeSinceStartup;  //前回の時間を記録
        }
    }

    public void TimeScale()
    {
        // The slider's float value is truncated to a whole step count in the range 0 to 100, set
        // in ResetSlider.
        Scale = (int)ScaleSlider.value;
        Scaletext.text = Scale.ToString();
    }


    public void ResetSlider()
    {
        // Only the field and label texts are set here; the simulation values change when Method
        // parses them.
        NumSlider.text = NDefalutValue.ToString();
        Numtext.text = NDefalutValue.ToString();

        SizeSlider.text = SDefalutValue.ToString("f1");
        Sizetext.text = SDefalutValue.ToString("f1");

        SpeedSlider.text = SpeedDefalutValue.ToString("f2");
        Speedtext.text = SpeedDefalutValue.ToString("f2");

        RadiusSlider.text = RadiusDefalutValue.ToString("f2");
        Radiustext.text = RadiusDefalutValue.ToString("f2");

        NoiseSlider.text = NoiseDefalutValue.ToString("f1");
        Noisetext.text = NoiseDefalutValue.ToString("f1");


        ScaleSlider.minValue = ScaleminValue;
        ScaleSlider.maxValue = ScalemaxValue;
        ScaleSlider.value = ScaleDefalutValue;
        Scaletext.text = ScaleDefalutValue.ToString();
    }

    public void SetSliderValue()
    {
        // These labels are copied into each CSV row by Log.
        Numtext.text = NumSlider.text;
        Sizetext.text = SizeSlider.text;
        Speedtext.text = SpeedSlider.text;
        Radiustext.text = RadiusSlider.text;
        Noisetext.text = NoiseSlider.text;
    }


    /// <summary>
    /// Applies the fields and restarts the run. int.Parse and float.Parse throw on text that is not
    /// a number, and since every parse comes before DeleteObject, a failed parse leaves the
    /// existing fish in place.
    /// </summary>
    public void Method()
    {
        //魚の数[-]
        ActuallyNumFish = Mathf.Min(int.Parse(NumSlider.text), NmaxValue);
        Debug.Log(ActuallyNumFish);
        //水槽のスケール[-] 小数第1位表示
        tankSize = Mathf.Round(float.Parse(SizeSlider.text) * 10) / 10 / 2;
        Debug.Log(tankSize);
        // For example, a size of 5 gives tankSize 2.5. orthographicSize is half the view height,
        // so the camera frames -2.5 to 2.5.
        m_OrthographicCamera.orthographicSize = tankSize;

        //魚の移動ベクトルの大きさ[-]
        Speed = Mathf.Round(float.Parse(SpeedSlider.text) * 100) / 100;
        // Speed and Radius are rounded to two decimals and Noise to one; for example, 0.034
        // becomes 0.03.
        Debug.Log(Speed);
        //近傍の半径[-]
        Radius = Mathf.Round(float.Parse(RadiusSlider.text) * 100) / 100;
        Debug.Log(Radius);
        //平方根の計算を簡単にするため
        sqrMagnitude = Radius * Radius;
        Debug.Log(sqrMagnitude);

        //ノイズ強度[-]
        Noise = Mathf.Round(float.Parse(NoiseSlider.text) * 10) / 10;
        Debug.Log(Noise);




        // Order matters: StartPosition reads the transforms that CreateObject just placed, and
        // initialize resets the counters so the measuring window starts over.
        DeleteObject();
        CreateObject();
        StartPosition();


        initialize();
    }

    private void initialize()
    {
        // Setting startCount makes Timer count and OrderParameter compute.
        startCount = true;
        time = 0;
        Calc = true;
        OP = 0;
        SumOP = 0;
        FlameOP = 0;
        AverageOP = 0;
        AverageOPText.text = AverageOP.ToString();
    }

    private void StartPosition()
    {
        for (int i = 0; i < ActuallyNumFish; i++)
        {

            PrePos[i] = allFish[i].transform.position;
            PreDir[i] = allFish[i].transform.localEulerAngles;
        }
    }

    private void CreateObject()
    {
        var Boids = new GameObject("Boids").transform; //("Boids")をBoidsに名前変更

        for (int i = 0; i < ActuallyNumFish; i++)
        {

            Vector3 RandomPos = new Vector3(
				UnityEngine.Random.Range(-tankSize, tankSize), 0f, UnityEngine.Random.Range(-tankSize, tankSize));

            // The int overload of Random.Range excludes its maximum, so starting headings are
            // whole degrees from -180 to 179.
            allFish[i] = Instantiate(fishPrefab, Vector3.zero,
                Quaternion.Euler(0f, UnityEngine.Random.Range(-180, 180), 0f));
            allFish[i].transform.SetParent(Boids);
            // Child index 1 must exist on the prefab. Its scale follows the tank size; for
            // example, tankSize 2.5 gives (0.045, 0.03, 1).
            allFish[i].transform.GetChild(1).gameObject.transform.localScale=new Vector3(9f*(tankSize/500),6f*(tankSize/500),1f);
            allFish[i].transform.position = Boids.transform.position + RandomPos;

        }
    }

    private void DeleteObject()
    {
        // The loop covers the full array capacity, not just ActuallyNumFish, so fish from a larger
        // earlier run are removed too.
        for (int i = 0; i < numFish; i++)
        {
            Destroy(allFish[i]);
        }
        // This runs before CreateObject, so Find picks up the old Boids parent rather than the new
        // one.
        Destroy(GameObject.Find("Boids"));
    }

    private void OrderParameter(bool state)
    {
        if (state == true)
        {
            float sumCosTheta = 0f;
            float sumSinTheta = 0f;

            for (int i = 0; i < ActuallyNumFish; i++)
            {
                sumCosTheta += Mathf.Cos(Mathf.Deg2Rad * PreDir[i].y);
            }

            for (int i = 0; i < ActuallyNumFish; i++)
            {
                sumSinTheta += Mathf.Sin(Mathf.Deg2Rad * PreDir[i].y);
            }

            // OP is the length of the summed unit headings divided by their count, from 0 to 1.
            // For example, headings of 0°, 0°, 0° and 180° give 2/4 = 0.5.
            OP = 1f / ActuallyNumFish * Mathf.Sqrt(sumCosTheta * sumCosTheta + sumSinTheta * sumSinTheta);
            Ordertext.text = OP.ToString();
        }
    }

    private void CalcSumOrder()
    {
        SumOP = SumOP + OP;
        FlameOP += 1;
        // The red step counter marks that the window is being summed; CalcAveOrder turns it back
        // to black.
        Timetext.color = Color.red;
    }

    private void CalcAveOrder()
    {
        AverageOP = SumOP / FlameOP;
        AverageOPText.text = AverageOP.ToString();
        Debug.Log(AverageOP);
        Calc = false;
        SumOP = 0;
        FlameOP = 0;
        Timetext.color = Color.black;
        // AddPoint and Log each add one item here, which keeps Plots and list the same length.
        AddPoint();
        Log();
    }

    private void AddPoint()
    {
        // Noise 5.5 and OP 1.1 map to 330 graph units; for example, Noise 0.1 and OP 0.9 plot at
        // (6, 270).
        Vector2 PlotsPosition = new Vector2(Noise / 5.5f * 330, AverageOP / 1.1f * 330);
        Image image = Point.GetComponent<Image>();
        // The colour is set on the Point object's own Image before cloning, so each clone inherits
        // it.
        image.color = new Color(red / 255f, Green / 255f, Blue / 255f, 0.6f);
        Debug.Log(image.color);

        GameObject KeepPoint = Instantiate(Point, PlotsPosition, Quaternion.identity);
        Plots.Add(KeepPoint);
        // Passing false keeps the instantiated coordinates as local ones, so the point sits at
        // PlotsPosition inside Graph.
        KeepPoint.transform.SetParent(Graph.transform, false);
    }

    public void DeleteData()
    {
        // This runs only when at least one plot exists, and removes the newest plot together with
        // its CSV row.
        if(Plots.Count - 1 >= 0)
        {
            Destroy(Plots[Plots.Count - 1]);
            Plots.RemoveAt(Plots.Count - 1);
            list.RemoveAt(list.Count - 1);
        }    
    }

    public void InputRed()
    {
        // These are whole numbers divided by 255 in AddPoint, so 0 to 255 spans the full channel.
        red = int.Parse(inputFieldRed.text);
    }

    public void InputGreen()
    {
        Green = int.Parse(inputFieldGreen.text);
    }

    public void InputBlue()
    {
        Blue = int.Parse(inputFieldBlue.text);
    }

    public void FilePath()
    {
        // Fills the path field with a fixed folder, which SaveButton joins with the name field.
        string path = "F:/大学関連/研究";
        inputPath.text = path;
    }

    public void SaveButton()
    {

        StreamWriter sw;

        FileInfo fi;

        // The file is written to the path field, then a slash, then the name field, with .csv
        // appended.
        fi = new FileInfo(inputPath.text + "/" + inputName.text + ".csv");
        // CreateText writes the file anew, so each save holds the header and the kept rows once.
        sw = fi.CreateText();

        // Every field is quoted, and the row ends with a comma, in the same order as the rows Log
        // builds.
        sw.WriteLine("\"N\",\"L\",\"v\",\"r\",\"η\",\"minOP\",\"MaxOP\",\"OP\",");
        for (int i = 0; i < list.Count; i++)
        {
            sw.WriteLine(list[i]);
        }
        sw.Flush();
        sw.Close();

        Debug.Log("Save Completed");
    }

    private void Log()
    {
        LogText.text += "η=" + Noise + "\n";
        LogText.text += "OP=" + AverageOP + "\n";
        LogText.text += "-----------------------------------\n";
        // Each entry appends three lines of text, so the text box grows by 66 units to fit them;
        // the scrollbar is then set to its 0 end.
        LogText.rectTransform.sizeDelta += new Vector2(0f, 66f);
        Vertical.value = 0;
        // The row uses the label texts, so L is the full size as typed, not the half width
        // tankSize.
        list.Add("\"" + Numtext.text + "\"" + "," + "\"" + Sizetext.text + "\"" + "," + "\"" + Speedtext.text + "\"" +
            "," + "\"" + Radiustext.text + "\"" + "," + "\"" + Noisetext.text + "\"" + "," + "\"" + minOPtext.text + "\"" + "," + "\"" + MaxOPtext.text + "\""
            + "," + "\"" + AverageOPText.text + "\"" + ",");
    }

    public void InputMinTime()
    {
        // The label set here is what Log writes as the minOP column; InputMaxTime does the same
        // for MaxOP.
        minOP = int.Parse(inputFieldMinTime.text);
        minOPtext.text = minOP.ToString();
        Debug.Log(minOP);
    }

    public void InputMaxTime()
    {
        MaxOP = int.Parse(inputFieldMaxTime.text);
        MaxOPtext.text = MaxOP.ToString();
        Debug.Log(MaxOP);
    }
}
