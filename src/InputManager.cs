/*
 * Calls the listeners registered for a key in the frame that key is pressed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class InputManager : MonoSingleton<InputManager>
{
    private readonly Dictionary<KeyCode, UnityAction> _listeners = new Dictionary<KeyCode, UnityAction>();

    public void AddListener(KeyCode key, UnityAction action)
    {
        UnityAction listeners;
        _listeners.TryGetValue(key, out listeners);
        _listeners[key] = listeners + action;
    }

    protected void Update()
    {
        foreach (var pair in _listeners.ToList())
        {
            if (Input.GetKeyDown(pair.Key)) pair.Value();
        }
    }
}
