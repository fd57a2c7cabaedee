/*
 * Spawns one unrotated copy of createPrefab at (-1, 0, 0) on start, then adds each frame's delta
 * time to time, giving seconds since start.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    [Tooltip("生成するGameObject")]
    [SerializeField] GameObject createPrefab = default;

    [Tooltip("生成する範囲A")]
    [SerializeField] float rangeA = default;

    [Tooltip("生成する範囲B")]
    [SerializeField] float rangeB = default;

    private float time;

    private void Start()
    {
        Instantiate(createPrefab, new Vector3(-1, 0, 0), Quaternion.identity);
    }

    private void Update()
    {
        time += Time.deltaTime;
    }
}
