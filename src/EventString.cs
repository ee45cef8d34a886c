/*
 * Declares one serializable event name, SysetmError.
 */
using UnityEngine;

[System.Serializable]
public enum EventString { SysetmError }
