/*
 * Holds one static UI helper taking five image-format flags that default to true.
 */
namespace LibTRANSVERSE.Helper
{
    public class UI_Utils
    {
        public static string GetImageFilter(bool bmp = true, bool jpg = true, bool gif = true, bool tiff = true, bool png = true)
        {
            string result = string.Empty;
            return result;
        }
    }
}
