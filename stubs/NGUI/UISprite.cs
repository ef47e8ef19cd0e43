// Stand-in for NGUI: UISprite.
public class UISprite : UIWidget
{
}
