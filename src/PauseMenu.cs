using UnityEngine;

/// <summary>
/// The pause menu. MenuOff hides it and lets time run again, so the next scene does not start
/// paused.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1f;
    }
}
