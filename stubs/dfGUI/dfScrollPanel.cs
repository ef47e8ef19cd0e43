// Stand-in for dfGUI (Daikon Forge GUI): dfScrollPanel.
public class dfScrollPanel : dfControl
{
}
