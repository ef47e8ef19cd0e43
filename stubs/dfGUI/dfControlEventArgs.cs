// Stand-in for dfGUI (Daikon Forge GUI): dfControlEventArgs, the base of the event arguments.
public class dfControlEventArgs
{
    public dfControlEventArgs(dfControl source)
    {
        Source = source;
    }

    public dfControl Source { get; private set; }

    public bool Used { get; set; }
}
