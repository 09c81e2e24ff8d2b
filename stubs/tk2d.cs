// Stand-in for the 2D Toolkit add-on (tk2d): the sprite, text and animation data the scripts set and read; it draws nothing.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private string spriteName;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return new tk2dSpriteDefinition { name = spriteName }; }
    }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSpriteAnimation : MonoBehaviour
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField] private string clipName;

    /// <summary>The name of the clip last played (null before any).</summary>
    public string ClipName
    {
        get { return clipName; }
    }

    public void Play(string clip)
    {
        clipName = clip;
    }
}
