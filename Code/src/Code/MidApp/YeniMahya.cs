/*
 * Turns the contents of a rich text box into the byte list to send. prepareTextDataMahya flattens
 * the text by swapping embedded pictures for their names and bold runs for <bold>/<thin> markers,
 * drops unsupported characters, rewrites hr and zr color tags through replaceTag and
 * checkColorParameter, and hands the result to EffectManager for command encoding. It then keeps
 * one byte per character and walks the bytes. insertGraphicsDataMahya expands each graphics
 * command: it looks the bitmap up in EffectManager.Instance.tempDic and packs its pixels with the
 * converter chosen from the static mahyaMode. The static fields are shared settings read during
 * this pass, so they must be set before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Utils;
using System.Threading;
using Timer = System.Timers.Timer;
using System.Timers;

namespace MidApp
{
    public class YeniMahya
    {
        /// <summary>
        /// insertGraphicsDataMahya reads this to pick a converter, checking whether the enum name
        /// contains "RGB", "BAYRAK" or "TEKRENK", in that order; a name with none of these gets
        /// only the six-byte graphics header.
        /// </summary>
        public static MahyaMode mahyaMode = MahyaMode.BAYRAKMAHYA_16;
        public static ProtokolTipi protokolTipi = ProtokolTipi.yarim;
        public static OnArka onArka = OnArka.normal;
        public static MahyaKacYuz kacYuz = MahyaKacYuz.cift;
        public static MahyaChannelCount channelCount = MahyaChannelCount.kanalNormal;
        public static short bolumSutunu = 255;
        /// <summary>
        /// Passed to the TEKRENK converter, where bits 0, 1 and 2 of its numeric value decide
        /// whether the first, second and third byte of each group carries pixel data or zero.
        /// </summary>
        public static TekRenkHangiRengeYuklensin tekrenkmodu = TekRenkHangiRengeYuklensin.g;

        /// <summary>
        /// Returns false only when replaceTag rejects an hr or zr tag. On success, _byteListToSend
        /// holds just the prepared bytes ending with the return command code. _defGridHeight and
        /// _panelFormatHeightLimit are used only for graphics commands.
        /// </summary>
        public static bool prepareTextDataMahya(MyExtRichTextBox.MyExtRichTextBox _textBox, ref List<byte> _byteListToSend, string brigtness, string speed, int _defGridHeight, int _panelFormatHeightLimit, bool startupCommands)
        {

            Functions.LogMethod("DataPreparer");

            // The loop below indexes the text box by i and fullText by i + indexOffset, because
            // each insertion shifts later characters of fullText to the right.
            string fullText = _textBox.Text;

            int indexOffset = 0;
            bool lastExtendedState = false;
            for (int i = 0; i < fullText.Length; i++)
            {
                // Selecting a single character makes SelectionType and SelectionFont describe that
                // character alone.
                _textBox.Select(i, 1);

                // An embedded object takes one character and is replaced by its PictureBox Name;
                // for example, a three-letter name removes one character and inserts three, so
                // indexOffset grows by 2.
                if (_textBox.SelectionType == RichTextBoxSelectionTypes.Object)
                {
                    fullText = fullText.Remove(i + indexOffset, 1);

                    string bitmapName = ((PictureBox)_textBox.GetMyObjectByCharPosition(i)).Name;
                    fullText = fullText.Insert(i + indexOffset, bitmapName);
                    indexOffset += bitmapName.Length - 1;
                }
                else if (!lastExtendedState && _textBox.SelectionFont.Bold)
                {
                    lastExtendedState = _textBox.SelectionFont.Bold;
                    string extendedStart = "<bold>";
                    fullText = fullText.Insert(i + indexOffset, extendedStart);
                    indexOffset += extendedStart.Length;
                }
                else if (lastExtendedState && !_textBox.SelectionFont.Bold)
                {
                    lastExtendedState = _textBox.SelectionFont.Bold;
                    string extendedEnd = "<thin>";
                    fullText = fullText.Insert(i + indexOffset, extendedEnd);
                    indexOffset += extendedEnd.Length;
                }
            }

            fullText = Functions.convertSpecialChars(fullText);

            // Characters below space or above 127 are removed unless isSpecialChar accepts their
            // byte value, and i-- re-checks the character that slid into position i. This runs
            // before color tags are rewritten, so the characters replaceTag produces are not
            // filtered here.
            for (int i = 0; i < fullText.Length; i++)
            {
                if (fullText[i] < ' ' || fullText[i] > 127)
                {
                    if (!Functions.isSpecialChar((byte)fullText[i]))
                    {
                        fullText = fullText.Remove(i, 1);
                        i--;
                    }
                }
            }

            int colorIndexStart = -1;
            // Visits each "<" from left to right, and tagIndexStart equals colorIndexStart. A "<"
            // with no later ">" is skipped, and tags other than hr and zr come back unchanged, so
            // the scan just moves past them.
            while ((colorIndexStart = fullText.IndexOf("<", colorIndexStart + 1)) > -1)
            {
                //<hr r|255 g|255 b|255>
                int tagIndexStart = fullText.IndexOf("<", colorIndexStart);
                int tagIndexEnd = fullText.IndexOf(">", tagIndexStart);
                if (tagIndexStart > -1 && tagIndexEnd > -1)
                {
                    // String.Replace rewrites every identical copy of the tag at once, and the
                    // scan resumes in the updated string. One invalid color tag aborts the whole
                    // preparation with false.
                    if (!replaceTag(fullText.Substring(tagIndexStart, tagIndexEnd - tagIndexStart + 1), ref fullText))
                        return false;
                }
            }



            // The brightness tag is prepended before command conversion, so it gets encoded
            // together with the rest of the text.
            if (startupCommands)
                fullText = "<brightness|" + brigtness + ">" + fullText;
            EffectManager.Instance.convertCommandToCode(ref fullText);
            _byteListToSend.Clear();
            // Encoding.Unicode gives two little-endian bytes per character, and keeping only the
            // even-indexed byte keeps each character's low byte; for example, 'A' gives 0x41, 0x00
            // and keeps 0x41. Characters up to 255 survive whole, including the r, g and b values
            // from replaceTag.
            _byteListToSend.AddRange(Encoding.Unicode.GetBytes(fullText));
            List<byte> newList = new List<byte>(_byteListToSend.Count / 2);
            for (int i = 0; i < _byteListToSend.Count / 2; i++)
            {
                newList.Add(_byteListToSend[i * 2]);
            }
            _byteListToSend = newList;

            int graphicsCount = 0;

            for (int i = 0; i < _byteListToSend.Count;)
            {
                // A code of 0 means plain text. Any other code is skipped together with its
                // parameterCount parameter bytes; for example, two parameters advance i by 3.
                Effect effectIn = EffectManager.Instance.getEffectByCode(_byteListToSend[i]);
                // 200 and 201 are the low bytes of 'È' (U+00C8) and 'É' (U+00C9), the markers
                // replaceTag writes. Skipping the marker and its r, g and b bytes as one four-byte
                // unit keeps color values above 127 from reaching the plain-text branch.
                if (_byteListToSend[i] == 200 || _byteListToSend[i] == 201)
                    i += 4;
                else if (effectIn.code == EffectManager.Instance.getEffectByCommand("<graphics|*|*>").code)
                {
                    graphicsCount++;
                    // insertGraphicsDataMahya replaces the command and its five parameter bytes
                    // with header and pixel data, and moves i past what it inserted, so the loop
                    // continues without advancing again.
                    insertGraphicsDataMahya(ref _byteListToSend, ref i, _defGridHeight, _panelFormatHeightLimit, effectIn.code);
                    continue;

                }
                else if (effectIn.code == EffectManager.Instance.getEffectByCommand("<testbyte|*>").code)
                {
                    // Once the code byte is removed, i++ steps over the byte that moved into
                    // position i without examining it.
                    _byteListToSend.RemoveAt(i);
                    i++;
                }
                else if (effectIn.code != 0)
                {
                    //shortlar da dahil
                    i += (effectIn.parameterCount + 1);
                }
                else
                {
                    // An out-of-range byte that isSpecialChar rejects is overwritten with a space
                    // (32) rather than removed, so all later positions stay where they are.
                    if ((_byteListToSend[i] < ' ' || _byteListToSend[i] > 127) && !Functions.isSpecialChar(_byteListToSend[i]))
                    {
                        _byteListToSend[i] = 32;
                        i++;
                        continue;
                    }
                    i++;
                }
            }
            _byteListToSend.Add((byte)(EffectManager.Instance.getEffectByCommand("<return>").code));
            return true;
        }

        /// <summary>
        /// Looks from index 1, skipping the tag name, for the first element that starts with
        /// prefix. It strips the prefix in place in arr and parses the rest as an int; for example,
        /// "g128" with prefix "g" yields 128. A missing element, an unparsable remainder or a value
        /// outside minValue..maxValue returns false.
        /// </summary>
        private static bool checkColorParameter(string[] arr, string prefix, int maxValue, int minValue, out int returnValue)
        {
            Functions.LogMethod("DataPreparer");

            returnValue = 0;
            for (int i = 1; i < arr.Length; i++)
            {
                if (arr[i].StartsWith(prefix))
                {
                    arr[i] = arr[i].Substring(prefix.Length); //remove prefix
                    int tempInt = 0;
                    if (!int.TryParse(arr[i], out tempInt))
                        return false;
                    if (tempInt > maxValue || tempInt < minValue)
                        return false;
                    //all ok
                    returnValue = tempInt;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty tag or any name other than hr or zr returns true and changes nothing. An hr or
        /// zr tag needs at most four space-separated parts and valid r, g and b values from 0 to
        /// 255, otherwise it returns false.
        /// </summary>
        private static bool replaceTag(string tag, ref string mainString)
        {
            Functions.LogMethod("DataPreparer");

            //<hr r|255 g|255 b|255>
            string strippedTag = tag.Trim(new char[] { '<', '>' });
            string[] splitArray = strippedTag.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (splitArray.Length == 0)
                return true; //ok
            if (splitArray[0] == "hr" || splitArray[0] == "zr")
            {
                if (splitArray.Length > 4)
                    return false;
                int r, g, b;
                if (checkColorParameter(splitArray, "r", 255, 0, out r))
                {
                    if (checkColorParameter(splitArray, "g", 255, 0, out g))
                    {
                        if (checkColorParameter(splitArray, "b", 255, 0, out b))
                        {
                            // The replacement is four characters: 'È' for hr or 'É' for zr, then
                            // r, g and b as character codes; for example, "<hr r10 g20 b30>"
                            // becomes 'È' followed by characters 10, 20 and 30.
                            char[] colorCode = new char[4];
                            if (splitArray[0] == "hr")
                                colorCode[0] = 'È';
                            else if (splitArray[0] == "zr")
                                colorCode[0] = 'É';
                            colorCode[1] = (char)r;
                            colorCode[2] = (char)g;
                            colorCode[3] = (char)b;


                            string replaceString = new string(colorCode);
                            mainString = mainString.Replace(tag, replaceString);
                            return true;
                        }
                    }
                }
                return false;
            }

            return true; //tag algoritma varsa calismasin ok dondu

        }

        /// <summary>
        /// Rewrites the graphics command at index in place. It reads the parameters, removes them,
        /// then inserts a header and packed pixels for each tempDic entry whose value equals the
        /// file code, leaving index just after the last inserted byte. If no entry matches, the
        /// command simply disappears.
        /// </summary>
        private static void insertGraphicsDataMahya(ref List<Byte> _byteListToSend, ref int index, int defGridHeight, int _panelFormatHeightLimit, int code)
        {
            Functions.LogMethod("DataPreparer");

            // Number of vertical blocks, rounded up and at least 1; for example, a grid height of
            // 20 with a limit of 8 gives ceil(2.5) = 3, and a height of 0 gives 1.
            int _blockRowNum = (int)Math.Ceiling(((double)defGridHeight / (double)_panelFormatHeightLimit));
            if (_blockRowNum == 0)
                _blockRowNum = 1;
            // The four bytes after the command code form the file code, assembled by BitConverter
            // in the machine's byte order; the fifth byte is the play type.
            int fileCode = BitConverter.ToInt32(new byte[] { _byteListToSend[index + 1], _byteListToSend[index + 2], _byteListToSend[index + 3], _byteListToSend[index + 4] }, 0);//0x12345678
            byte playType = _byteListToSend[index + 5];
            // Removing six times at the same index drops the code byte, the four file-code bytes
            // and the play-type byte, because each removal shifts the next byte into index.
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);

            Functions.LogMethod("AnimatorApp");

            // Each matching entry is expanded in turn, so several keys sharing one file code each
            // add their own header and data.
            foreach (var item in EffectManager.Instance.tempDic)
            {
                if (item.Value == fileCode)
                {
                    try
                    {
                        Bitmap b1;
                        // A key containing "_F_" names one frame of an animated file: the text
                        // before it is the file name and the number after it the frame. For
                        // example, "logo_F_3" selects frame 3 of the first frame dimension, which
                        // is then copied into a new Bitmap.
                        int animFrameIndex = item.Key.IndexOf("_F_");
                        if (animFrameIndex > -1)
                        {
                            string animFilename = item.Key.Substring(0, animFrameIndex);
                            int animFrame = int.Parse(item.Key.Substring(animFrameIndex + 3));
                            Bitmap animBitmap = AnimPaths.loadBitmapFromTemp(animFilename);
                            FrameDimension f = new FrameDimension(animBitmap.FrameDimensionsList[0]);
                            animBitmap.SelectActiveFrame(f, animFrame);
                            b1 = new Bitmap(animBitmap);
                        }
                        else
                            b1 = AnimPaths.loadBitmapFromTemp(item.Key);

                        // The six-byte header holds the command code, the width as a big-endian
                        // 16-bit value, _blockRowNum * 8 as a big-endian 16-bit value, and the
                        // play type. For example, width 300 gives 0x01, 0x2C, and three blocks
                        // give 0x00, 0x18.
                        _byteListToSend.Insert(index, (byte)code);
                        index++;
                        _byteListToSend.Insert(index, (byte)((b1.Width & 0xFF00) >> 8));
                        index++;
                        _byteListToSend.Insert(index, (byte)(b1.Width & 0x00FF));
                        index++;
                        _byteListToSend.Insert(index, (byte)((_blockRowNum * 8) >> 8));
                        index++;
                        _byteListToSend.Insert(index, (byte)((_blockRowNum * 8) & 0x00FF));
                        index++;
                        _byteListToSend.Insert(index, (byte)playType);			//playType[0 next, 1 repeat]
                        index++;



                        // Each converter inserts its bytes at index and advances it through ref.
                        string enumNameIn = Enum.GetName(mahyaMode.GetType(), mahyaMode);


                        if (enumNameIn.Contains("RGB"))
                            bitmapToByteVerticalMahya8RenkRgb(b1, ref index, _blockRowNum, _byteListToSend, _panelFormatHeightLimit);
                        else if (enumNameIn.Contains("BAYRAK"))
                            bitmapToByteVerticalMahyaBayrak(b1, ref index, _blockRowNum, _byteListToSend, _panelFormatHeightLimit);
                        else if (enumNameIn.Contains("TEKRENK"))
                            bitmapToByteVerticalMahyaTekRenk_sanal(b1, ref index, _blockRowNum, _byteListToSend, _panelFormatHeightLimit, tekrenkmodu);
                        b1.Dispose();
                    }
                    catch (Exception)
                    {
                        // A failure while loading or converting shows the key and moves on to the
                        // next entry; header bytes already inserted for that entry stay in the
                        // list.
                        Functions.showUserAlert("Gönderilecek resim bulunamadı: " + item.Key);
                    }
                }
            }
        }

        /// <summary>
        /// True when bit pos of b is 1; for example, b = 5 (binary 101) gives true for pos 0 and 2
        /// and false for pos 1.
        /// </summary>
        public static bool IsBitSet(byte b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }

        /// <summary>
        /// Bit setlenirse ilgili pikselin ilgili rengine gönderir
        /// </summary>
        private static int bitmapToByteVerticalMahyaTekRenk_sanal(Bitmap b, ref int indexInByteList, int _blockRowNum, List<byte> _byteListToSend, int _panelFormatHeightLimit, TekRenkHangiRengeYuklensin tekRenkHangi_pikselin_hangi_rengine_yuklensin)
        {
            Functions.LogMethod("DataPreparer");

            // Uses the same scan and threshold of 30 per channel as the RGB converter. Each of the
            // three bytes per group carries data only if the matching bit of the mode value is
            // set, otherwise it is written as 0x00, so every group still adds three bytes.
            byte b1 = 0x00;
            byte b2 = 0x00;
            byte b3 = 0x00;
            int inStepMax = 0;
            int inStepMax2 = 0;
            int formatMax = _panelFormatHeightLimit;
            // Pixels are read column by column, top to bottom, through _blockRowNum blocks of
            // formatMax rows each. Rows past the bitmap's height still count as steps but leave
            // their bit clear.
            for (int picturerowCount = 0; picturerowCount < b.Width; picturerowCount++)
            {
                for (int printoutrowCount = 0; printoutrowCount < _blockRowNum; printoutrowCount++)
                {
                    for (int i = printoutrowCount * formatMax; i < formatMax + printoutrowCount * formatMax; i++)
                    {
                        inStepMax++;
                        try
                        {
                            if (picturerowCount < b.Width && i < b.Height)
                            {
                                if (b.GetPixel(picturerowCount, i).R >= 30)
                                {
                                    // Steps count from 1, and (8 - inStepMax % 8) % 8 maps steps
                                    // 1..8 to bits 7..0, so the first pixel of a group lands in
                                    // the most significant bit. += acts as OR because each bit is
                                    // set at most once.
                                    b1 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                                if (b.GetPixel(picturerowCount, i).G >= 30)
                                {
                                    b2 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                                if (b.GetPixel(picturerowCount, i).B >= 30)
                                {
                                    b3 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                            }
                        }
                        catch { }

                        // Every eighth step flushes and clears the bytes. A final group of fewer
                        // than eight steps is not flushed, and a group spans two columns when
                        // _blockRowNum * formatMax is not a multiple of 8.
                        if (inStepMax % 8 == 0)
                        {
                            if (IsBitSet((byte)tekRenkHangi_pikselin_hangi_rengine_yuklensin, 0))
                                _byteListToSend.Insert(indexInByteList, b1);
                            else
                                _byteListToSend.Insert(indexInByteList, 0x00);
                            inStepMax2++;
                            indexInByteList++;

                            if (IsBitSet((byte)tekRenkHangi_pikselin_hangi_rengine_yuklensin, 1))
                                _byteListToSend.Insert(indexInByteList, b2);
                            else
                                _byteListToSend.Insert(indexInByteList, 0x00);
                            inStepMax2++;
                            indexInByteList++;

                            if (IsBitSet((byte)tekRenkHangi_pikselin_hangi_rengine_yuklensin, 2))
                                _byteListToSend.Insert(indexInByteList, b3);
                            else
                                _byteListToSend.Insert(indexInByteList, 0x00);
                            inStepMax2++;
                            indexInByteList++;

                            b1 = 0x00;
                            b2 = 0x00;
                            b3 = 0x00;
                        }
                    }
                }
            }
            // Returns the number of bytes inserted, three per group; for example, width 10 with
            // two blocks of 8 rows gives 160 steps, 20 groups and 60 bytes.
            return inStepMax2;
        }

        /// <summary>
        /// Packs two bytes per group of eight steps, with the same scan and bit order as the other
        /// converters. The first byte marks red pixels (R at least 100, G and B below 50) and the
        /// second marks light pixels (every channel at least 90). For example, (200, 20, 20) sets a
        /// bit in the first byte, while (60, 60, 60) sets none.
        /// </summary>
        private static int bitmapToByteVerticalMahyaBayrak(Bitmap b, ref int indexInByteList, int _blockRowNum, List<byte> _byteListToSend, int _panelFormatHeightLimit)
        {
            Functions.LogMethod("DataPreparer");

            byte b1 = 0x00;
            byte b2 = 0x00;
            int inStepMax = 0;
            int inStepMax2 = 0;
            int formatMax = _panelFormatHeightLimit;
            for (int picturerowCount = 0; picturerowCount < b.Width; picturerowCount++)
            {
                for (int printoutrowCount = 0; printoutrowCount < _blockRowNum; printoutrowCount++)
                {
                    for (int i = printoutrowCount * formatMax; i < formatMax + printoutrowCount * formatMax; i++)
                    {
                        inStepMax++;
                        try
                        {
                            if (picturerowCount < b.Width && i < b.Height)
                            {
                                // Both tests can't hold at once, since one needs G at least 90 and
                                // the other G below 50.
                                if (b.GetPixel(picturerowCount, i).R >= 90 && b.GetPixel(picturerowCount, i).G >= 90 && b.GetPixel(picturerowCount, i).B >= 90)
                                {
                                    b2 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                                else if (b.GetPixel(picturerowCount, i).R >= 100 && b.GetPixel(picturerowCount, i).G < 50 && b.GetPixel(picturerowCount, i).B < 50)
                                {
                                    b1 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                            }
                        }
                        catch { }

                        if (inStepMax % 8 == 0)
                        {
                            _byteListToSend.Insert(indexInByteList, b1);
                            inStepMax2++;
                            indexInByteList++;

                            _byteListToSend.Insert(indexInByteList, b2);
                            inStepMax2++;
                            indexInByteList++;

                            b1 = 0x00;
                            b2 = 0x00;
                        }
                    }
                }
            }
            // Returns the number of bytes inserted, two per group of eight steps.
            return inStepMax2;
        }

        /// <summary>
        /// Sets a bit in the red, green or blue byte for each channel of at least 30, so one pixel
        /// can mark several bytes; for example, (40, 10, 200) marks red and blue. Each group of
        /// eight steps inserts the three bytes in R, G, B order.
        /// </summary>
        private static int bitmapToByteVerticalMahya8RenkRgb(Bitmap b, ref int indexInByteList, int _blockRowNum, List<byte> _byteListToSend, int _panelFormatHeightLimit)
        {
            Functions.LogMethod("DataPreparer");

            byte b1 = 0x00;
            byte b2 = 0x00;
            byte b3 = 0x00;
            int inStepMax = 0;
            int inStepMax2 = 0;
            int formatMax = _panelFormatHeightLimit;
            for (int picturerowCount = 0; picturerowCount < b.Width; picturerowCount++)
            {
                for (int printoutrowCount = 0; printoutrowCount < _blockRowNum; printoutrowCount++)
                {
                    for (int i = printoutrowCount * formatMax; i < formatMax + printoutrowCount * formatMax; i++)
                    {
                        inStepMax++;
                        try
                        {
                            // Rows past the bitmap's height stay clear, and a GetPixel exception
                            // is swallowed, which also leaves the bit clear.
                            if (picturerowCount < b.Width && i < b.Height)
                            {
                                if (b.GetPixel(picturerowCount, i).R >= 30)
                                {
                                    b1 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                                if (b.GetPixel(picturerowCount, i).G >= 30)
                                {
                                    b2 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                                if (b.GetPixel(picturerowCount, i).B >= 30)
                                {
                                    b3 += (byte)(1 << ((8 - inStepMax % 8) % 8));
                                }
                            }
                        }
                        catch { }

                        if (inStepMax % 8 == 0)
                        {
                            _byteListToSend.Insert(indexInByteList, b1);
                            inStepMax2++;
                            indexInByteList++;

                            _byteListToSend.Insert(indexInByteList, b2);
                            inStepMax2++;
                            indexInByteList++;

                            _byteListToSend.Insert(indexInByteList, b3);
                            inStepMax2++;
                            indexInByteList++;

                            b1 = 0x00;
                            b2 = 0x00;
                            b3 = 0x00;
                        }
                    }
                }
            }
            // Returns the number of bytes inserted, three per group of eight steps.
            return inStepMax2;
        }

    }
}
