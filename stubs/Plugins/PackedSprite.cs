// Stand-in for PackedSprite (SpriteManager 2): a sprite that keeps the size and colour set on it; its animations do not play.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
    /// <summary>
    /// One animation of the sprite.
    /// </summary>
    public class AnimState
    {
        public int loopCycles;
        public float framerate;
    }

    public AnimState[] States = new AnimState[] { new AnimState() };
    public Color Color = Color.white;
    public float width;
    public float height;

    public void SetColor(Color c)
    {
        Color = c;
    }

    public void PlayAnim(int index)
    {
    }

    public void PlayAnim(int index, int frame)
    {
    }

    public void StopAnim()
    {
    }
}
