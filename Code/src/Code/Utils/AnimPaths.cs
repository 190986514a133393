/*
 * Loads a bitmap from the "temp" folder under the program's base directory, logging the call
 * first.
 */
using System.Drawing;
using System.IO;

namespace Utils
{
    public static class AnimPaths
    {
        /// <summary>
        /// Programın temp klasöründeki resmi yükler
        /// </summary>
        public static Bitmap loadBitmapFromTemp(string fileName)
        {
            Functions.LogMethod("AnimPaths");
            return new Bitmap(Path.Combine(Path.Combine(Functions.getWorkingDirectory(), "temp"), fileName));
        }
    }
}
