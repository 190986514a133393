/*
 * Enumerations for color mode, layering style and layer count, the last held as the integer values
 * 2, 4 and 8.
 */
namespace Utils
{
    public enum newcolorMode
    {
        none,
        monoColor,
        TriColor
    }

    public enum LayeringStyle
    {
        FullPWM,
        Decimal
    }

    /// <summary>
    /// Katman sayısı (int)değer - 1
    /// </summary>
    public enum ColorLayering
    {
        Layer1 = 2,
        Layer3 = 4,
        Layer7 = 8
    }
}
