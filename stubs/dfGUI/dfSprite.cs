// Stand-in for dfGUI (Daikon Forge GUI): dfSprite.
public class dfSprite : dfControl
{
}
