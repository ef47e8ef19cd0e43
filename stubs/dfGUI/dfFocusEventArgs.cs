// Stand-in for dfGUI (Daikon Forge GUI): dfFocusEventArgs.
public class dfFocusEventArgs : dfControlEventArgs
{
    public dfFocusEventArgs(dfControl source) : base(source)
    {
    }
}
