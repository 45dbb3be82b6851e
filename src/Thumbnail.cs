using UnityEngine;

/// <summary>
/// A level's picture, sent as JPEG data when the level is shared.
/// </summary>
public class Thumbnail
{
    public Thumbnail(Texture2D texture)
    {
        Texture = texture;
    }

    public Texture2D Texture { get; private set; }

    public byte[] GetEncodedJpegData()
    {
        return Texture.EncodeToJPG();
    }
}
