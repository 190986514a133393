/*
 * Checks that DataPreparer and YeniMahya turn content into exact panel byte lists: plain tagged
 * text, rich text with colors, bold and an embedded picture across color modes and layering
 * styles, and a mahya picture under three MahyaMode values. Each picture is a 1×8 bitmap written
 * to the working directory's temp folder and named in the command that a PictureBox carries as its
 * Name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MidApp;
using Utils;
using Xunit;

public class DataPreparationTests
{
    private static string putPicture(string name, params Color[] column)
    {
        string temp = Path.Combine(Functions.getWorkingDirectory(), "temp");
        Directory.CreateDirectory(temp);
        using (Bitmap b = new Bitmap(1, 8))
        {
            // Rows past the given colors are black, so every picture is exactly eight pixels tall.
            for (int y = 0; y < 8; y++)
                b.SetPixel(0, y, y < column.Length ? column[y] : Color.Black);
            b.Save(Path.Combine(temp, name), ImageFormat.Bmp);
        }
        return name;
    }

    private static MyExtRichTextBox.MyExtRichTextBox pictureBox(string command)
    {
        MyExtRichTextBox.MyExtRichTextBox box = new MyExtRichTextBox.MyExtRichTextBox();
        box.InsertMyObject(new PictureBox { Name = command });
        return box;
    }

    [Fact]
    public void PlainTextBecomesPanelBytes()
    {
        List<byte> bytes = new List<byte>();
        DataPreparer.DataPreparer preparer = new DataPreparer.DataPreparer();

        Assert.True(preparer.prepareTextDataS("Ağ<hr r255 g0 b0>x<bold><h|60>\u20AC\u20ACy<testbyte|65>", ref bytes));
        // The whole list is compared, so any extra or missing byte fails the test.
        Assert.Equal(new byte[] { 65, 0xA7, 200, 255, 0, 0, 120, 2, 5, 60, 121, 65, 1 }, bytes);

        // The same list is reused here. A color value above 255 and the <zr ...> tag each make
        // prepareTextDataS return false.
        Assert.False(preparer.prepareTextDataS("<hr r256 g0 b0>x", ref bytes));
        Assert.False(preparer.prepareTextDataS("<zr r1 g2>x", ref bytes));
    }

    [Fact]
    public void RichTextBecomesPanelBytesWithPictureLayers()
    {
        putPicture("rich.bmp", Color.FromArgb(96, 200, 0));
        MyExtRichTextBox.MyExtRichTextBox box = new MyExtRichTextBox.MyExtRichTextBox();
        box.Rtf = @"{\rtf1\ansi{\colortbl ;\red255\green0\blue0;\red0\green255\blue0;}\cf1 AA\cf2\b BB\cf0\b0 <news>}";
        // The caret moves to the end so that the picture is inserted after the <news> text.
        box.Select(box.TextLength, 0);
        box.InsertMyObject(new PictureBox { Name = "<graphics|rich.bmp|1>" });
        // The first character's background color is read back from the box because those values
        // appear in the expected bytes.
        box.Select(0, 1);
        Color back = box.SelectionBackColor;
        // Setting news to "N" supplies the text that the <news> tag becomes in the output.
        DataPreparer.DataPreparer preparer = new DataPreparer.DataPreparer { news = "N" };
        byte code = 8;

        List<byte> bytes = new List<byte>();
        Assert.True(preparer.prepareTextData(box, newcolorMode.TriColor, ColorLayering.Layer3, LayeringStyle.FullPWM, ref bytes, "10", "5", 8, 8, true));
        byte[] text = { 6, 3, 4, 10, 5, 5, 201, back.R, back.G, back.B, 200, 255, 0, 0, 65, 65, 2, 200, 0, 255, 0, 66, 66, 3, 200, 0, 0, 0, 78 };
        //üç katman, her biri: kod, genişlik, n, R G B byte'ları; FullPWM 5., 6. ve 7. bitleri alır
        byte[] fullPwm = { code, 1, 1, 0x80, 0, 0, code, 1, 1, 0x80, 0x80, 0, code, 1, 1, 0, 0x80, 0 };
        // The expected bytes are the text part, then the three layer blocks, then a closing 1.
        Assert.Equal(text.Concat(fullPwm).Concat(new byte[] { 1 }), bytes);

        // Same box with the Decimal style: the text part is unchanged and only the layer bytes
        // differ.
        Assert.True(preparer.prepareTextData(box, newcolorMode.TriColor, ColorLayering.Layer3, LayeringStyle.Decimal, ref bytes, "10", "5", 8, 8, true));
        byte[] decimalLayers = { code, 1, 1, 0x80, 0x80, 0, code, 1, 1, 0, 0x80, 0, code, 1, 1, 0, 0x80, 0 }; //eşikler 63, 127, 191
        Assert.Equal(text.Concat(decimalLayers).Concat(new byte[] { 1 }), bytes);

        // With monoColor and the last argument false, the text part loses its leading header and
        // color bytes, and each layer carries one pixel byte instead of three.
        Assert.True(preparer.prepareTextData(box, newcolorMode.monoColor, ColorLayering.Layer3, LayeringStyle.FullPWM, ref bytes, "10", "5", 8, 8, false));
        byte[] mono = { code, 1, 1, 0x80, code, 1, 1, 0, code, 1, 1, 0 }; //yalnız kırmızı
        Assert.Equal(new byte[] { 5, 5, 65, 65, 2, 66, 66, 3, 78 }.Concat(mono).Concat(new byte[] { 1 }), bytes);
    }

    [Fact]
    public void MahyaPictureBytesFollowMahyaMode()
    {
        string name = putPicture("mahya.bmp", Color.White, Color.FromArgb(200, 0, 0), Color.FromArgb(0, 40, 0));
        MyExtRichTextBox.MyExtRichTextBox box = pictureBox("<graphics|mahya.bmp|1>");
        byte[] head = { 8, 0, 1, 0, 8, 1 }; //kod, genişlik, yükseklik, oynatma tipi

        Dictionary<MahyaMode, byte[]> expected = new Dictionary<MahyaMode, byte[]>
        {
            { MahyaMode.RGB_MAHYA_16, new byte[] { 0xC0, 0xA0, 0x80 } },
            { MahyaMode.BAYRAKMAHYA_16, new byte[] { 0x40, 0x80 } }, //kırmızı, beyaz
            { MahyaMode.TEKRENK_MAHYA_16, new byte[] { 0, 0xA0, 0 } }, //tekrenkmodu g: yalnız yeşil
        };
        foreach (KeyValuePair<MahyaMode, byte[]> mode in expected)
        {
            // mahyaMode is set on YeniMahya itself, so the last mode stays in effect for any later
            // code in the process.
            YeniMahya.mahyaMode = mode.Key;
            List<byte> bytes = new List<byte>();
            Assert.True(YeniMahya.prepareTextDataMahya(box, ref bytes, "10", "5", 8, 8, true));
            // The head and the closing 1 are the same in every mode; only the pixel bytes change.
            Assert.Equal(new byte[] { 4, 10 }.Concat(head).Concat(mode.Value).Concat(new byte[] { 1 }), bytes);
        }
    }
}
