// Stand-in for dfGUI (Daikon Forge GUI): dfTextureSprite.
using UnityEngine;

public class dfTextureSprite : dfControl
{
    [SerializeField] private Texture _texture;

    public Texture Texture
    {
        get { return _texture; }
        set { _texture = value; }
    }
}
