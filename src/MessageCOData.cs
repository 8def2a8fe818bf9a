/*
 * One dialogue text row; GetMessages returns the whole array of them.
 */
using System;
using UnityEngine;

[Serializable]
public class MessageCOData
{
    [SerializeField]
    string text;
    public string Text { get { return text; } set { text = value; } }
}
