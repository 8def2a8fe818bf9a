/*
 * Declares a ScriptableObject type with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundPrefs : ScriptableObject
{
}
