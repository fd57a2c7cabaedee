/*
 * On Awake, adds an EventSystem object with a StandaloneInputModule when the scene has none, so UI
 * input still works; forceModuleActive keeps that module processing input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    void Awake()
    {
        var es = FindObjectOfType<EventSystem>();
        if (!es)
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var standaloneInputModule = eventSystem.AddComponent<StandaloneInputModule>();
            standaloneInputModule.forceModuleActive = true;
        }
    }
}
