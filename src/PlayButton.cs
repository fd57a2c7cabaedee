/*
 * Runs the simulation's control panel. ResetSlider gives each slider its range and default, and
 * Method copies the rounded slider values into the public fields the boids read, rebuilds the fish
 * and restarts the run clock. Each frame Update applies the time-scale slider, advances the timer
 * and recomputes the order parameter. Between 1800 and 2200 scaled seconds of a run that value is
 * summed every frame, and the first frame after 2200 logs its average once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class PlayButton : MonoBehaviour
{
    #region 角度杯に設定できるの最大値、最小値、デフォルト値
    //Max
    private int NmaxValue = 10000;
    private int NDefalutValue = 100;
    private string tagName = "Boid";

    private float SmaxValue = 100f;
    private float SDefalutValue = 5f;

    private float SpeedmaxValue = 0.1f;
    private float SpeedDefalutValue = 0.03f;

    private float RadiusmaxValue = 3f;
    private float RadiusDefalutValue = 1f;

    private float NoisemaxValue = 5f;
    private float NoiseDefalutValue = 0.1f;

    private int ScalemaxValue = 100;
    private int ScaleDefalutValue = 1;

    #endregion
    [Header("粒子数")]
    [SerializeField] private static int numFish = 10000;
    /// <summary>
    /// Sized from numFish (10000), which equals NmaxValue, so the fish-count slider never asks
    /// CreateObject for more slots than the array holds.
    /// </summary>
    public GameObject[] allFish = new GameObject[numFish];
    public GameObject fishPrefab;

    //カウントを始める時間ー
    private float minOP = 1800f;
    //カウントを終える時間
    private float MaxOP = 2200f;
    /// <summary>
    /// Lets CalcAveOrder run only once per run; Method sets it back to true.
    /// </summary>
    private bool Calc = true; 
    #region Number slider
    [SerializeField] private Slider NumSlider;
    [SerializeField] private Text Numtext;
    /// <summary>
    /// Never assigned here, so this and the other min fields stay 0 and every slider's range starts
    /// at 0.
    /// </summary>
    private int NminValue;
    public int ActuallyNumFish;
    #endregion

    #region 領域サイズ slider領域サイズ
    [Header("領域サイズ")]
    public Camera m_OrthographicCamera;
    [SerializeField] private Slider SizeSlider;
    [SerializeField] private Text Sizetext;
    private float SminValue;
    /// <summary>
    /// Half the size-slider value; the tank spans -tankSize..tankSize on x and z.
    /// </summary>
    public float tankSize;
    #endregion
    #region Speed slider
    [Header("速度")]
    [SerializeField] private Slider SpeedSlider;
    [SerializeField] private Text Speedtext;
    private float SpeedminValue;
    public float Speed;
    #endregion

    #region Interaction Distance slider
    [Header("相互作用半径")]
    [SerializeField] private Slider RadiusSlider;
    [SerializeField] private Text Radiustext;
    private float RadiusminValue;
    public float Radius;
    #endregion

    #region Noise Intensitys slider
    [Header("ノイズ強度")]
    [SerializeField] private Slider NoiseSlider;
    [SerializeField] private Text Noisetext;
    private float NoiseminValue;
    public float Noise;
    #endregion
    private float time;
    private bool startCount;
    [SerializeField] private Text Timetext;
    #region TimeScale
    [Header("倍速")]
    [SerializeField] private Slider ScaleSlider;
    [SerializeField] private Text Scaletext;
    private int ScaleminValue;
    #endregion
    #region OrderParameter
    [Header("秩序変数")]
    [SerializeField] private Text Ordertext;
    private float OP;
    private float SumOP;
    private float AverageOP; 
    private int FlameOP; 
    #endregion
    #region FlameRate
    [Header("フレームレート")]
    [SerializeField] private Text FlameRatetext;
    private int frameCount = 0;
    private float prevTime = 0.0f;
    private float fps = 0;
    #endregion
    private void Awake()
    {
        // Renders only every second frame while Update still runs every frame.
        OnDemandRendering.renderFrameInterval = 2;
    }

    void Start()
    {
        // ResetSlider sets the time-scale default only after this call, so that default first
        // takes effect in Update; with startCount false, Timer just zeroes time.
        TimeScale();
        ResetSlider();
        Timer(startCount);

    }
    private void Update()
    {
        TimeScale();
        Timer(startCount);
        // Timer runs before OrderParameter, so CalcSumOrder adds the OP from the previous frame.
        OrderParameter(startCount);
    }

    /// <summary>
    /// time counts scaled seconds only while a run is active; otherwise it stays 0, below minOP, so
    /// nothing is summed.
    /// </summary>
    public void Timer(bool state)
    {
        if (state)
        {
            time += Time.deltaTime;
            Timetext.text = time.ToString("f2");
        }
        else{
            time = 0;
        }
        if (time >= minOP && time < MaxOP)
        {
            CalcSumOrder();
        }
        if(time > MaxOP && Calc)
        {
            CalcAveOrder();
        }
    }
    public void ResetFlameOrigin()
    {
        frameCount = 0;
        prevTime = 0.0f;
    }

    /// <summary>
    /// Once at least 0.2 real seconds have passed, fps becomes frames over elapsed time, e.g. 12
    /// frames in 0.2 s gives 60; realtimeSinceStartup keeps it independent of the time scale.
    /// </summary>
    public void FlameRate()
    {
        frameCount++;
        float time = Time.realtimeSinceStartup - prevTime;
        if (time >= 0.2f)
        {
            fps = frameCount / time;
            frameCount = 0;
            prevTime = Time.realtimeSinceStartup;
        }
        FlameRatetext.text = fps.ToString("f1");
    }

    /// <summary>
    /// The slider minimum of 0 stops Time.deltaTime, pausing both boid movement and the run timer.
    /// </summary>
    public void TimeScale()
    {
        //TimeScale Slider value
        Time.timeScale = ScaleSlider.value;
    }

    //Start内で実装
    public void ResetSlider()
    {
        //Number slider
        NumSlider.minValue = NminValue;
        NumSlider.maxValue = NmaxValue;
        // The value is set after the range so it is clamped against the new range rather than the
        // old one.
        NumSlider.value = NDefalutValue;
        //NumberNumSlider Text
        Numtext.text = NDefalutValue.ToString();

        //領域サイズ Slider
        SizeSlider.minValue = SminValue;
        SizeSlider.maxValue = SmaxValue;
        SizeSlider.value = SDefalutValue;
        //領域サイズ text
        Sizetext.text = SDefalutValue.ToString("f1");

        //Speed Slider
        SpeedSlider.minValue = SpeedminValue;
        SpeedSlider.maxValue = SpeedmaxValue;
        SpeedSlider.value = SpeedDefalutValue;
        //Speed Text
        Speedtext.text = SpeedDefalutValue.ToString("f2");

        //Interaction Distance Slider
        RadiusSlider.minValue = RadiusminValue;
        RadiusSlider.maxValue = RadiusmaxValue;
        RadiusSlider.value = RadiusDefalutValue;
        //Interaction Distance Text
        Radiustext.text = RadiusDefalutValue.ToString("f2");

        //Noise Intensitys Slider
        NoiseSlider.minValue = NoiseminValue;
        NoiseSlider.maxValue = NoisemaxValue;
        NoiseSlider.value = NoiseDefalutValue;
        //Noise Intensitys Text
        Noisetext.text = NoiseDefalutValue.ToString("f1");

        //TimeScale
        ScaleSlider.minValue = ScaleminValue;
        ScaleSlider.maxValue = ScalemaxValue;
        ScaleSlider.value = ScaleDefalutValue;
        Scaletext.text = ScaleDefalutValue.ToString();
    }

    //Slider値の更新
    public void SetSliderValue()
    {
        //Number slider
        Numtext.text = NumSlider.value.ToString();
        //領域サイズ slider
        Sizetext.text = SizeSlider.value.ToString("f1");
        //Speed slider
        Speedtext.text = SpeedSlider.value.ToString("f2");
        //Interaction Distance Slider
        Radiustext.text = RadiusSlider.value.ToString("f2");
        //Noise Intensitys Slider
        Noisetext.text = NoiseSlider.value.ToString("f1");

        Scaletext.text = ScaleSlider.value.ToString();
    }

    /// <summary>
    /// Values round up: tankSize = ceil(size × 10) / 10 / 2, so 5.03 becomes 5.1 and then 2.55;
    /// Speed and Radius round up to 0.01, Noise to 0.1.
    /// </summary>
    public void Method()
    {
        ActuallyNumFish = (int)NumSlider.value;
        Debug.Log(ActuallyNumFish);
        tankSize = (Mathf.Ceil(SizeSlider.value * 10))/10 / 2;
        Debug.Log(tankSize);
        // An orthographic size of tankSize makes the vertical view run from -tankSize to tankSize
        // about the camera centre, matching the tank.
        m_OrthographicCamera.orthographicSize = tankSize;
        Speed = (Mathf.Ceil(SpeedSlider.value * 100)) / 100;
        Debug.Log(Speed);
        Radius = (Mathf.Ceil(RadiusSlider.value * 100)) / 100;
        Debug.Log(Radius);
        Noise = (Mathf.Ceil(NoiseSlider.value * 10)) / 10;
        Debug.Log(Noise);
        // Deleting first lets GameObject.Find locate the old "Boids" parent before a new one with
        // that name exists.
        DeleteObject();
        CreateObject();
        startCount = true;
        time = 0;
        Calc = true;
        SumOP = 0;
        FlameOP = 0;
    }

    /// <summary>
    /// Each fish spawns at the origin with a whole-degree yaw from -180 to 179, is parented, then
    /// moved to a random point in the tank; child 1 is scaled with tankSize, 0.045 by 0.03 for
    /// tankSize 2.5.
    /// </summary>
    private void CreateObject()
    {
        var parent = new GameObject("Boids").transform;
        for (int i= 0; i < ActuallyNumFish; i++)
        {
            var pos = new Vector3(Random.Range(-tankSize, tankSize), 0, Random.Range(-tankSize, tankSize));
            allFish[i] = Instantiate(fishPrefab, Vector3.zero, Quaternion.Euler(0, Random.Range(-180, 180), 0));
            allFish[i].transform.SetParent(parent);
            allFish[i].transform.GetChild(1).gameObject.transform.localScale = new Vector3(9 * (tankSize / 500), 6 * (tankSize / 500), 1);
            allFish[i].transform.position = parent.transform.position + pos;
        }
    }
    private void DeleteObject()
    {
        // Destroying the parent also removes its children; the loop then destroys any entries
        // still in allFish, across the whole array.
        Destroy(GameObject.Find("Boids"));
        for (int i = 0; i < allFish.Length; i++)
        {
            if (allFish[i] != null)
            {
                Destroy(allFish[i]);
            }
        }
    }
    /// <summary>
    /// OP = |Σ(cos θ, sin θ)| / N: 1 when all fish head the same way, 0 for two fish at 0° and
    /// 180°; with no active run OP keeps its last value.
    /// </summary>
    private void OrderParameter(bool state)
    {
        float pSin = 0.0f;
        float pCos = 0.0f;
        if (state)
        {
            for (int i = 0; i < ActuallyNumFish; i++)
            {
                var rot = allFish[i].transform.localEulerAngles;
                pCos += Mathf.Cos(Mathf.Deg2Rad * rot.y);
            }
            for (int i = 0; i < ActuallyNumFish; i++)
            {
                var rot = allFish[i].transform.localEulerAngles;
                pSin += Mathf.Sin(Mathf.Deg2Rad * rot.y);
            }

            OP = 1.0f / ActuallyNumFish * Mathf.Sqrt(pSin * pSin + pCos * pCos);
            Ordertext.text = OP.ToString(); 
        }
    }
    private void CalcSumOrder()
    {
        SumOP += OP;
        FlameOP += 1;
    }
    private void CalcAveOrder()
    {
        // Mean OP over the frames summed in the window; clearing the sums and Calc means it is
        // logged once per run.
        AverageOP = SumOP / (FlameOP);
        Debug.Log(AverageOP);
        Calc = false;
        SumOP = 0;
        FlameOP = 0;
    }
}
