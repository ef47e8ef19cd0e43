// Stand-in for dfGUI (Daikon Forge GUI): dfMouseEventArgs and the dfMouseButtons flags.
using System;
using UnityEngine;

[Flags]
public enum dfMouseButtons
{
    Left = 1
}

public class dfMouseEventArgs : dfControlEventArgs
{
    public dfMouseEventArgs(dfControl source, dfMouseButtons buttons, Vector2 position) : base(source)
    {
        Buttons = buttons;
        Position = position;
    }

    public dfMouseButtons Buttons { get; private set; }

    public Vector2 Position { get; private set; }
}
