/*
 * Publishes the most recently awakened InputManager through the static instance property.
 */
using UnityEngine;
using System.Xml.Serialization;

public class InputManager : MonoBehaviour
{
    public static InputManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }
}
