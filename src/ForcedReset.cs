using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

/// <summary>
/// Requires an Image, and reloads the first loaded scene when ResetObject is pressed.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class ForcedReset : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        // if we have forced a reset ...
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            // ... reload the scene
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }
    }
}
