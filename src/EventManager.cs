using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named events with object[] arguments. Listeners are kept on the scene's instance, so a scene
/// loaded afresh starts with none.
/// </summary>
public class EventManager : Singleton<EventManager> {

	Dictionary<string, System.Action<object[]>> eventDictionary = new Dictionary<string, System.Action<object[]>>();

	public static void StartListening(string eventName, System.Action<object[]> listener) {
		System.Action<object[]> listeners;
		Instance.eventDictionary.TryGetValue(eventName, out listeners);
		Instance.eventDictionary[eventName] = listeners + listener;
	}

	public static void TriggerEvent(string eventName) {
		TriggerEvent(eventName, null);
	}

	/// <summary>
	/// Calls the listeners of that name in the order they started listening.
	/// </summary>
	public static void TriggerEvent(string eventName, object[] args) {
		System.Action<object[]> listeners;
		if (Instance.eventDictionary.TryGetValue(eventName, out listeners)) {
			listeners(args);
		}
	}
}
