/*
 * Moves two target objects in opposite directions along this object's forward axis. Start caches
 * their positions and pushes the first 10 units up z, then each frame Real takes five substeps
 * before Update writes the positions back.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{

    private static int numBalls = 2;

    public GameObject[] target1 = new GameObject[numBalls];
    private Transform[] rect = new Transform[numBalls];

    private Vector3[] PrePos = new Vector3[numBalls];
    private Vector3[] NextPos = new Vector3[numBalls];


    private float Speed = 10;

    void Start()
    {

        for (int i = 0; i < numBalls; i++)
        {
            rect[i] = target1[i].GetComponent<Transform>();
            PrePos[i] = rect[i].position;
        }

        PrePos[0].z += 10;
        PrePos[1].z += 0;
    }

    private void Update()
    {
        Real();

        for (int i = 0; i < numBalls; i++)
        {
            rect[i].position = PrePos[i];
        }
    }


    private void Real()
    {
        
        for (int j = 0; j < 5; j++)
        {
            // Step is Speed over the z gap: a gap of 10 gives 1 unit per substep, and a smaller
            // gap gives a longer step.
            NextPos[0] = PrePos[0] + transform.forward * Speed / Mathf.Abs(PrePos[1].z - PrePos[0].z);
            NextPos[1] = PrePos[1] - transform.forward * Speed / Mathf.Abs(PrePos[1].z - PrePos[0].z);

            PrePos[0] = NextPos[0];
            PrePos[1] = NextPos[1];
        }
    }
}
