using UnityEngine;

public class Ball : MonoBehaviour
{

    private static int numFish = 2;

    public GameObject[] target1 = new GameObject[numFish];
    private Transform[] rect = new Transform[numFish];

    private Vector3[] Ball01 = new Vector3[numFish];
    private Vector3[] Ball02 = new Vector3[numFish];


    private float Speed = 10;

    void Start()
    {

        for (int i = 0; i < numFish; i++)
        {
            rect[i] = target1[i].GetComponent<Transform>();
            Ball01[i] = rect[i].position;
        }

        // Starts the balls 10 apart in z.
        Ball01[0].z += 10;
        Ball01[1].z += 0;
    }

    private void Update()
    {
        Real();

        for (int i = 0; i < numFish; i++)
        {
            rect[i].position = Ball01[i];
        }
    }


    private void Real()
    {
        
        // Five substeps per frame. Each moves ball 0 forward and ball 1 back by Speed divided by
        // their z gap, e.g. 10 / 10 = 1 unit.
        for (int j = 0; j < 5; j++)
        {
            Ball02[0] = Ball01[0] + transform.forward * Speed / Mathf.Abs(Ball01[1].z - Ball01[0].z);
            Ball02[1] = Ball01[1] - transform.forward * Speed / Mathf.Abs(Ball01[1].z - Ball01[0].z);

            Ball01[0] = Ball02[0];
            Ball01[1] = Ball02[1];
        }
    }
}
