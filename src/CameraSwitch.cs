/*
 * Cycles through a list of objects so only one is active at a time, and shows the active object's
 * name in a Text. NextCamera wraps from the last entry to the first; for example, with three
 * objects, index 2 goes to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;

    int m_CurrentActiveObject;

    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }
    public void NextCamera()
    {
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextactiveobject);
        }

        m_CurrentActiveObject = nextactiveobject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
