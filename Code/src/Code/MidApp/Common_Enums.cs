using System.Timers;
using System.Windows.Forms;

namespace MidApp
{
    public enum MahyaChannelCount
    {
        kanalNormal = 1,
        ikiyebolme = 2,
        dordebolme = 4
    }

    public enum MahyaKacYuz
    {
        tek = 1,
        cift = 2
    }

    public enum OnArka
    {
        normal = 1,
        ters = 2
    }
    public enum ProtokolTipi
    {
        yok = 1,
        yarim = 2,
        tam = 3
    }

    public enum MahyaMode
    {
        BAYRAKMAHYA_16 = 100, //tek renk
        BAYRAKMAHYA_16x2 = 101,// tek renk, page/2
        BAYRAKMAHYA_8 = 102,//Tek renk, sayfa/4
        BAYRAKMAHYA_8X2 = 103, //Tam renk, sayfa/4

        BAYRAKMAHYA_16x3 = 104, //tek renk
        BAYRAKMAHYA_8X3 = 105,//Tek renk, sayfa/4
       

        RGB_MAHYA_16 = 200, //Full renk
        RGB_MAHYA_16X2 = 201, //Full renk, sayfa/2
        RGB_MAHYA_8 = 202, // Full renk, sayfa/4
        RGB_MAHYA_8X2 = 203, // 8*2 , FULL renk, Sayfalama: Layer/6

        RGB_MAHYA_16X3 = 204,
        RGB_MAHYA_8X3 = 205,
        RGB_MAHYA_24X1 = 210,
        

        TEKRENK_MAHYA_16 = 250 //tek renk
    }


    /// <summary>
    /// Members count up from none = 0, so r = 1, g = 2 and b = 4, and each combined member equals
    /// the OR of its parts, e.g. rg = 3 = r | g, rgb = 7.
    /// </summary>
    public enum TekRenkHangiRengeYuklensin
    {
        none = 0,
        r,
        g,
        rg,
        b,
        br,
        bg,
        rgb
    }
}
