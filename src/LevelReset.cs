/*
 * Reloads the first loaded scene, by name, when this UI element is clicked.
 */
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelReset : UnityEngine.MonoBehaviour, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData data)
    {

        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }
}
