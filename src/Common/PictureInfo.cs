/*
 * Holds the delegate type a picture save reports its success through.
 */
namespace Common
{
    public class PictureInfo
    {
        public delegate void SavePictureDelegate(bool success);
    }
}
