using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes the legacy GUI's input: the focused control, the on-screen keyboard's keys, and the touches
/// offered to the controls that check in.
/// </summary>
public static class GUIInputManager
{
    private static readonly List<GUIControl> controls = new List<GUIControl>();

    public static Keyboard Keyboard { get; set; }

    public static GUIControl FocusedControl { get; private set; }

    /// <summary>
    /// Focusing a text box opens the keyboard.
    /// </summary>
    public static void Focus(GUIControl control)
    {
        FocusedControl = control;
        if (control is GUITextBox && Keyboard != null && !Keyboard.IsVisible)
        {
            Keyboard.Show();
        }
    }

    /// <summary>
    /// Types a key into the focused text box: "DEL" removes the last letter, "SPACE" adds a space.
    /// </summary>
    public static void KeyPressed(string letter)
    {
        var textBox = FocusedControl as GUITextBox;
        if (textBox == null)
        {
            return;
        }
        if (letter == "DEL")
        {
            if (textBox.Text.Length > 0)
            {
                textBox.Text = textBox.Text.Substring(0, textBox.Text.Length - 1);
            }
        }
        else
        {
            textBox.Text += letter == "SPACE" ? " " : letter;
        }
    }

    public static void CheckIn(GUIControl control)
    {
        if (controls.Count == 0)
        {
            EasyTouch.On_TouchStart += OnTouchStart;
        }
        if (!controls.Contains(control))
        {
            controls.Add(control);
        }
    }

    private static void OnTouchStart(Gesture gesture)
    {
        controls.RemoveAll(c => c == null);
        if (gesture.pickObject == null)
        {
            return;
        }
        foreach (var control in controls.ToArray())
        {
            if (control.isActiveAndEnabled && control.ReceiveInput(gesture.pickObject.transform))
            {
                break;
            }
        }
    }
}
