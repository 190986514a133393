/*
 * Turns message text into the byte stream sent to a display. The input is either a plain string or
 * the contents of a rich text box whose embedded objects, bold runs and colours are first written
 * into the text as tags such as <bold> or <hr r.. g.. b..>. Both entry points then drop characters
 * outside 32 to 127 that Functions.isSpecialChar rejects, and turn hr and zr colour tags into an
 * opcode plus three colour characters through replaceTag and checkColorParameter. They then let
 * EffectManager convert the remaining commands and shrink the UTF-16 string to one byte per
 * character. A last walk over the bytes skips command parameters and blanks stray characters; in
 * the rich text path it also expands graphics commands into per-layer bitmap bytes through
 * insertGraphicsData and the three packers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Utils;

using MyExtRichTextBox;

namespace DataPreparer
{
    public class DataPreparer
    {
        /// <summary>
        /// Text put in place of every &lt;news&gt; tag by prepareTextData; prepareTextDataS does
        /// not read it.
        /// </summary>
        public String news;
        /// <summary>
        /// Per-pixel record indexed [layerNo, column, row]. insertGraphicsData allocates a new one
        /// for each bitmap with eight layer slots, and only the full PWM packer writes to it.
        /// </summary>
        Functions.rnko[, , ] debug;

        /// <summary>
        /// Builds the byte list from a plain string, with no text box and no speed, brightness or
        /// PWM prefixes. It returns false as soon as an hr or zr tag has a bad or out-of-range
        /// parameter, before the list is cleared. Otherwise it returns true, and the caller's
        /// variable then refers to a new list that ends in the return code.
        /// </summary>
        public bool prepareTextDataS(string s, ref List<byte> _byteListToSend)
        {
            s = Functions.convertSpecialChars(s);

            for (int i = 0; i < s.Length; i++) //control and remove trash chars
            {
                if (s[i] < 32 || s[i] > 127)
                {
                    if (!Functions.isSpecialChar((byte)s[i]))
                    {
                        s = s.Remove(i, 1);
                        i--;
                    }
                }
            }

            int startIndex = -1;
            // Each pass finds the next '<' after the previous one, so frIndex equals startIndex
            // and lrIndex is the first '>' after it. The tag text, brackets included, goes to
            // replaceTag, which may shorten s before the search resumes.
            while ((startIndex = s.IndexOf("<", startIndex + 1)) > -1)
            {
                int frIndex = s.IndexOf("<", startIndex);
                int lrIndex = s.IndexOf(">", frIndex);
                if (frIndex > -1 && lrIndex > -1)
                {
                    string tagName = s.Substring(frIndex, lrIndex - frIndex + 1);
                    if (!replaceTag(tagName, ref s))
                        return false; //hatalı parametre...
                }
            }

            //Gonderilecek metin hazirligi...
            EffectManager.Instance.convertCommandToCode(ref s);
            _byteListToSend.Clear();
            // Encoding.Unicode is UTF-16 little-endian, so each character becomes two bytes with
            // its low byte first. 'A' gives 0x41, 0x00 and the opcode character 200 gives 0xC8,
            // 0x00.
            _byteListToSend.AddRange(Encoding.Unicode.GetBytes(s));
            List<byte> _traditionalByteListToSend = new List<byte>(_byteListToSend.Count / 2);
            // Keeping only the even-indexed bytes leaves the low byte of every character, so a
            // character above 255 loses its high byte. 'A' and the opcodes 200 and 201 come
            // through unchanged.
            for (int j = 0; j < _byteListToSend.Count / 2; j++)  //burada cift kucaklıdaki karakterleri tek byt'a indirgiyoruz
            {
                _traditionalByteListToSend.Add(_byteListToSend[j * 2]);
            }
            // The ref parameter now refers to the reduced list; the list the caller passed in
            // keeps the two-byte form.
            _byteListToSend = _traditionalByteListToSend;

            // The index advances by hand in every branch, since each kind of byte spans a
            // different number of positions.
            for (int i = 0; i < _byteListToSend.Count; )
            {
                Effect efct = EffectManager.Instance.getEffectByCode(_byteListToSend[i]);
                // Opcodes 200 and 201 come from replaceTag and are followed by r, g and b bytes,
                // so four positions are skipped. This test comes before any use of the looked-up
                // effect.
                if (_byteListToSend[i] == 200 || _byteListToSend[i] == 201)  //RGB commandlar. parametelerini atlıyoruz
                {
                    i += 4;
                    continue;
                }
                else if (efct.code == EffectManager.Instance.getEffectByCommand("<testbyte|*>").code)
                {
                    // The testbyte command byte is dropped from the list.
                    _byteListToSend.RemoveAt(i);
                    i++;
                    continue;
                }
                else if (efct.code != 0) //Effect'in kodu 0'dan farklı, yani bir komutu gösteriyor...komuttan parametre varsa onları da pass geçiyoruz..
                {
                    // A nonzero effect code marks a command, so its parameter bytes are passed
                    // over unread; a command with two parameters moves i by three.
                    i += efct.parameterCount + 1; ;
                    continue;
                }
                else
                {
                    // A byte whose lookup gives code 0 is treated as text. If it is outside 32 to
                    // 127 and isSpecialChar does not accept it, it is overwritten in place with a
                    // space (32) rather than removed.
                    if (_byteListToSend[i] < 32 || _byteListToSend[i] > 127)   //gonderilecek char ASCII value aralığının dışındaysa ölsün.....gitsin.....
                    {
                        if (!Functions.isSpecialChar(_byteListToSend[i]))
                        {
                            _byteListToSend[i] = 32;//boslukla replace olsun
                            i++;
                            continue;
                        }
                    }
                    i++;
                }
            }

            // Every successful result ends with the code of the <return> command, cast to a single
            // byte.
            _byteListToSend.Add((byte)EffectManager.Instance.getEffectByCommand("<return>").code);
            return true;
        }

        //Textboxtaki renk bilgilerini, karakter bilgileriyle birlikte hazırlıyoruz ve Protokolde yerlerini belirliyoruz
        //Protokol = renk bilgisi + char byte + renk bilgisi + char byte ....
        public bool prepareTextData(MyExtRichTextBox.MyExtRichTextBox _textBox, newcolorMode _newColorMode, ColorLayering _layeringMode, LayeringStyle _layeringStyle, ref List<byte> _byteListToSend, String brigtness, String speed, int _defGridHeight, int _panelFormatHeightLimit, bool startupCommands)
        {
            // Builds the send bytes from a rich text box. Object positions and bold and colour
            // changes are first written into the plain text as tags; the text is then processed
            // like prepareTextDataS, with speed and optional brightness and PWM prefixes and with
            // graphics commands expanded. It returns false, before the list is cleared, when an hr
            // or zr tag fails its checks.
            Functions.LogMethod("DataPreparer");
            // A colour tag is written only when a character's colour differs from the previous
            // one. Because the starting values are a black background and a red foreground,
            // leading text in those colours gets no colour tag.
            Color oldBackCol = Color.Black, oldforCol = Color.Red;//yeni eklendi, burada degisebilie
            bool firstEnter = false;



            String s = _textBox.Text;
            // addPos is how far positions in s have moved ahead of positions in the box because of
            // text inserted so far. Each insertion for box index i goes to i + addPos.
            int addPos = 0; bool isFontBold = false;

            //textbox'taki richtextbox objeleri bul ve isimleriyle degistir
            for (int i = 0; i < s.Length; i++)
            {
                // Selecting one character at a time exposes its object type, font and colours
                // through the Selection properties.
                _textBox.Select(i, 1);
                // An embedded object takes one character in the box and is replaced by its Name.
                // An object named "anim1" at index 3 with addPos 0 becomes five characters, and
                // addPos becomes 4. The continue skips the bold and colour checks for that
                // position.
                if (_textBox.SelectionType == RichTextBoxSelectionTypes.Object)  //eger yakalanan karakter commponent ise ondur
                {
                    s = s.Remove(i + addPos, 1);
                    string replacingString = _textBox.GetMyObjectByCharPosition(i).Name;
                    s = s.Insert(i + addPos, replacingString);  //animasyonun ismiyle degistirir
                    addPos += replacingString.Length - 1;
                    continue;
                }

                // isFontBold tracks the current run, so <bold> goes in only before the first bold
                // character and <thin> only before the first plain character after it.
                if (!isFontBold && _textBox.SelectionFont.Bold)
               {
                   isFontBold= _textBox.SelectionFont.Bold;
                   string inserting = "<bold>" ;
                   s = s.Insert(i + addPos, inserting);
                   addPos += inserting.Length;
               }

                if (isFontBold && !_textBox.SelectionFont.Bold)
                {
                    isFontBold = _textBox.SelectionFont.Bold;
                    string inserting = "<thin>";
                    s = s.Insert(i + addPos, inserting);
                    addPos += inserting.Length;
                }

                
                
                
                
                // Colour tags are written only in TriColor or none colour mode; monoColor text
                // gets no colour tags.
                if (_newColorMode == newcolorMode.TriColor ||
                    _newColorMode == newcolorMode.none)
                {
                    if (_textBox.SelectionBackColor != oldBackCol || firstEnter)//Background+ForeGround colors
                    {
                        //bir önceki karakterden farklı boyahaysa diğer karakter, BAKKAPLANANA SIRA GELDI.........
                        oldBackCol = _textBox.SelectionBackColor;
                        // The background colour becomes a zr tag, e.g. "<zr r0 g0 b255>", which
                        // replaceTag later turns into opcode 201 and three colour characters.
                        string replacingString = "<zr r" + oldBackCol.R.ToString() + " g" + oldBackCol.G.ToString() + " b" + oldBackCol.B.ToString() + ">";

                        s = s.Insert(i + addPos, replacingString);
                        addPos += replacingString.Length;
                    }

                    if (_textBox.SelectionColor != oldforCol || firstEnter)//Buradaki color, aslında ForeGround ba
                    {
                        //bir önceki karakterden farklı boyahaysa diğer karakter, SELECTION TA KULLANILLAN REHG GELİYOR
                        oldforCol = _textBox.SelectionColor;
                        // The foreground colour becomes an hr tag, later opcode 200. It is
                        // inserted after the background tag, so the order is zr, hr, then the
                        // character.
                        string replacingString = "<hr r" + oldforCol.R.ToString() + " g" + oldforCol.G.ToString() + " b" + oldforCol.B.ToString() + ">";

                        s = s.Insert(i + addPos, replacingString);
                        addPos += replacingString.Length;

                        firstEnter = false;
                    }
                }

            }

            // The news text is inserted after the box walk, so it gets no colour or bold tags from
            // the box. Any hr or zr tags inside it are still converted below.
            s = s.Replace("<news>", news);
            s = Functions.convertSpecialChars(s);

            // This is the same cleanup as in prepareTextDataS; object names, tags and news text
            // inserted above pass through it too.
            for (int i = 0; i < s.Length; i++) //control and remove trash chars
            {
                if (s[i] < 32 || s[i] > 127)
                {
                    if (!Functions.isSpecialChar((byte)s[i]))
                    {
                        s = s.Remove(i, 1);
                        i--;
                    }
                }
            }

            int startIndex = -1;
            // This is the same tag scan as in prepareTextDataS; only hr and zr tags change here,
            // and the others are left for EffectManager.
            while ((startIndex = s.IndexOf("<", startIndex + 1)) > -1)
            {
                int frIndex = s.IndexOf("<", startIndex);
                int lrIndex = s.IndexOf(">", frIndex);
                if (frIndex > -1 && lrIndex > -1)
                {
                    string tagName = s.Substring(frIndex, lrIndex - frIndex + 1);
                    if (!replaceTag(tagName, ref s))
                        return false; //hatalı parametre...
                }
            }

            // The prefixes are added after the hr and zr scan, and each one goes in front. With
            // startupCommands the string begins <PwmNo|n><brightness|..><h|..>; a layering mode of
            // value 4 gives <PwmNo|3>.
            s = "<h|" + speed + ">" + s;//Görülecek yazının hızını ayarlıyoruz
            if (startupCommands)  //Sadece ilk gönderim için bu commandlar eklenir...
            {
                s = "<brightness|" + brigtness + ">" + s;
                s = "<PwmNo|"+  ((int)_layeringMode -1).ToString() + ">" + s;
            }
            
            //Gonderilecek metin hazirligi...
            EffectManager.Instance.convertCommandToCode(ref s);
            _byteListToSend.Clear();
            _byteListToSend.AddRange(Encoding.Unicode.GetBytes(s));
            List<byte> _traditionalByteListToSend = new List<byte>(_byteListToSend.Count / 2);
            for (int i = 0; i < _byteListToSend.Count / 2; i++)  //burada cift kucaklıdaki karakterleri tek byt'a indirgiyoruz
            {
                _traditionalByteListToSend.Add(_byteListToSend[i * 2]);
            }
            _byteListToSend = _traditionalByteListToSend;

            for (int i = 0; i < _byteListToSend.Count; )
            {
                Effect efct = EffectManager.Instance.getEffectByCode(_byteListToSend[i]);
                if (_byteListToSend[i] == 200 || _byteListToSend[i] == 201)  //RGB commandlar. parametelerini atlıyoruz
                {
                    i += 4;
                    continue;
                }
                else if (efct.code == EffectManager.Instance.getEffectByCommand("<graphics|*|*>").code)
                {
                    // insertGraphicsData deletes the six-byte graphics command and inserts bitmap
                    // bytes in its place. It moves i past them through the ref argument, so the
                    // loop continues without its own increment.
                    insertGraphicsData(ref _byteListToSend, ref i, _defGridHeight, _panelFormatHeightLimit,
                            _newColorMode, _layeringMode, efct.code, _layeringStyle);
                    continue;
                }
                else if (efct.code == EffectManager.Instance.getEffectByCommand("<testbyte|*>").code)
                {
                    // The testbyte command byte is dropped here as well.
                    _byteListToSend.RemoveAt(i);
                    i++;
                    continue;
                }
                else if (efct.code != 0) //Effect'in kodu 0'dan farklı, yani bir komutu gösteriyor...komuttan parametre varsa onları da pass geçiyoruz..
                {
                    i += efct.parameterCount + 1; ;
                    continue;
                }
                else
                {
                    if (_byteListToSend[i] < 32 || _byteListToSend[i] > 127)   //gonderilecek char ASCII value aralığının dışındaysa ölsün.....gitsin.....
                    {
                        if (!Functions.isSpecialChar(_byteListToSend[i]))
                        {
                            _byteListToSend[i] = 32;//boslukla replace olsun
                            i++;
                            continue;
                        }
                    }
                    i++;
                }

            }

            // As in prepareTextDataS, the result ends with the single-byte <return> code.
            _byteListToSend.Add((byte)EffectManager.Instance.getEffectByCommand("<return>").code);
            return true;
        }

        /// <summary>
        /// Looks in arr from index 1 onwards for the first entry starting with prefix and parses
        /// the rest as an int, so "g34" with prefix "g" gives 34. It returns false when no entry
        /// has the prefix, when the rest is not an int, or when the value is outside minValue to
        /// maxValue. It strips the prefix from the matched entry in place.
        /// </summary>
        private bool checkColorParameter(string[] arr, string prefix, int maxValue, int minValue, out int returnValue)
        {
            Functions.LogMethod("DataPreparer");
            returnValue = 0;
            for (int i = 1; i < arr.Length; i++)
            {
                if (arr[i].StartsWith(prefix))
                {
                    arr[i] = arr[i].Substring(prefix.Length);
                    int param = 0;
                    if (!int.TryParse(arr[i], out param))
                    {
                        return false;   //paramete, int'e dönüştürülemiyor!
                    }

                    if (param > maxValue || param < minValue)
                    {
                        return false;  //aralık hatası!
                    }

                    returnValue = param;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// hr r23 g34 b48
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="mainString">Çevrilecek string, referans yöntemiyle gösteriliyor</param>
        /// <returns></returns>
        private bool replaceTag(string tag, ref string mainString)
        {
           Functions.LogMethod("DataPreparer");
            // Trim removes every leading and trailing '<' and '>'. Splitting on spaces with empty
            // entries dropped gives ["hr", "r23", "g34", "b48"] for "<hr r23 g34 b48>". A tag made
            // only of brackets and spaces is accepted and left unchanged.
            string trimmedString = tag.Trim(new char[] { '<', '>' });
            string[] tagValues = trimmedString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (tagValues.Length == 0)
                return true;

            if (tagValues[0] == "hr" || tagValues[0] == "zr")
            {


                // More than a name and three parameters is rejected; with fewer, a missing colour
                // prefix makes checkColorParameter fail.
                if (tagValues.Length > 4)
                    return false;
                int r, g, b;
                if (checkColorParameter(tagValues, "r", 255, 0, out r) &&
                    checkColorParameter(tagValues, "g", 255, 0, out g) &&
                    checkColorParameter(tagValues, "b", 255, 0, out b))
                {
                    // The tag becomes four characters: opcode 200 for hr or 201 for zr, then r, g
                    // and b. "<hr r23 g34 b48>" turns into characters 200, 23, 34 and 48, each
                    // under 256, so each survives the later reduction to one byte per character.
                    char[] addChars = new char[4];
                    if (tagValues[0] == "hr")
                        addChars[0] = (char)200;
                    else if (tagValues[0] == "zr")
                        addChars[0] = (char)201;
                    addChars[1] = (char)r;
                    addChars[2] = (char)g;
                    addChars[3] = (char)b;

                    string newValue = new string(addChars);
                    // Replace rewrites every copy of the same tag text in the string, not only the
                    // one that was found.
                    mainString = mainString.Replace(tag, newValue);
                    return true;
                }
                else
                    return false;
            }

            // Tags other than hr and zr pass through unchanged and count as valid.
            return true;
        }

        //Ok, burası boktan, fakat vakit kısıtı sebebiyle yapabildiğim en iyi yöntem bu:S Farklı yüksekliklere kebarler için sadece graphics komutunun değil,
        //animasyonların, vurguların, hepsinin ayrı ayrı halledilmesi gerekir.
        private void insertGraphicsData(ref List<byte> _byteListToSend, ref int index, int defGridHeight, int _panelFormatHeightLimit,
            newcolorMode _newColorMode, ColorLayering _layeringMode, int code, LayeringStyle _layeringStyle)
        {
            // Expects index to point at a graphics opcode followed by a four-byte temp code and a
            // serial byte, and removes those six bytes. For each tempDic entry whose value equals
            // the code, it inserts one block per layer: the opcode, the bitmap width and the
            // serial byte, then the pixel bytes from the packer chosen by colour mode and layering
            // style.
            Functions.LogMethod("DataPreparer");

            //buraların hepsi RGB
            int _blockRowNum = defGridHeight / _panelFormatHeightLimit;
            // Block rows are the number of panel-height bands in the grid; a grid of 32 with a
            // limit of 16 gives 2. A grid lower than the limit gives 0, which is raised to 1.
            if (_blockRowNum == 0) _blockRowNum = 1;  //eger RGB'de 2 yerine bir yüksekliğe kodlanıyorsa eşitlemeye gerek yok, 1 olarak kabul edilir.
            // The four bytes after the opcode form the temp code through BitConverter, in the
            // machine's byte order.
            int tempGraphicsCode = BitConverter.ToInt32(new byte[] { _byteListToSend[index + 1], _byteListToSend[index + 2], _byteListToSend[index + 3], _byteListToSend[index + 4] }, 0);//bu kod'a sahip olan dosyayı temp'den bul
            byte SerialNo= _byteListToSend[index + 5];
            // A serial number of 0 forces Layer1.
            if(SerialNo==0)
            _layeringMode = ColorLayering.Layer1; //cizgilerde layer kullanılmıyor, bu seçenek kesilemi daha rahat
            // Removing at the same index six times drops the opcode, the four code bytes and the
            // serial byte, because each removal shifts the rest left.
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index);
            _byteListToSend.RemoveAt(index); //grapics code'u siliyoruz
            
            

            

            Functions.LogMethod("AnimatorApp");
            foreach (KeyValuePair<string, int> pair in EffectManager.Instance.tempDic)
            {
                if (pair.Value == tempGraphicsCode)
                {
                    try
                    {
                        Bitmap _temp;


                        // A key containing "_F_" names an animation frame. "logo_F_3" loads file
                        // "logo", selects frame 3 of its first frame dimension and copies that
                        // frame into a new bitmap.
                        int indexOfValue = pair.Key.IndexOf("_F_");
                        if (indexOfValue > -1)
                        {
                            string fileName = pair.Key.Substring(0, indexOfValue);
                            int frameSelect = int.Parse(pair.Key.Substring((indexOfValue + 3)));
                            Bitmap img = AnimPaths.loadBitmapFromTemp(fileName);
                            FrameDimension fd = new FrameDimension(img.FrameDimensionsList[0]);
                            img.SelectActiveFrame(fd, frameSelect);
                            _temp = new Bitmap(img); //yeni animasyon frame'lerini teker teker oluşturuyoruz...
                        }
                        else
                        {
                            _temp = AnimPaths.loadBitmapFromTemp(pair.Key);
                        }

                        // The width is cast to byte, so a bitmap wider than 255 columns raises an
                        // alert and the code goes on with the width modulo 256; 300 is sent as 44.
                        byte bitmapWidth = (byte)_temp.Width;
                        if (_temp.Width > 255)
                        {
                            Functions.showUserAlert("Resim Boyutu 255 sütun dan fazla: " + _temp.Width.ToString() + " * " + _blockRowNum.ToString());
                        }

                        // The eight layer slots cover the layerNo values up to 7 that the full PWM
                        // packer computes.
                        debug = new Functions.rnko[8, _temp.Width, _temp.Height];

                        // There is one block for each j from 1 up to the layering value minus 1,
                        // so a value of 4 writes three blocks and a value of 1 writes none.
                        for (int j = 1; j < (int)_layeringMode; j++)
                        {
                            _byteListToSend.Insert(index, (byte)code);
                             index++;
                            _byteListToSend.Insert(index, bitmapWidth);
                             index++;
                            _byteListToSend.Insert(index, SerialNo); //kacinci katmanda öldüğü bilgisi gönderiliyor, bir kenetleme ayarı bu.
                            index++;

                            // EsikAraligi is 2 to the power of 8 minus (value minus 1); a layering
                            // value of 4 gives 32.
                            int EsikAraligi = (int)Math.Pow(2, 8 - ((int)_layeringMode - 1)); //yirmiyedörtcoğul

                            switch (_newColorMode)
                            {
                                // For none, the three header bytes are inserted but no pixel bytes
                                // follow.
                                case newcolorMode.none:
                                    break;
                                case newcolorMode.monoColor:
                                    // The threshold rises with the layer as j * 255 / value,
                                    // truncated. With a value of 4 the layers use 63, 127 and 191.
                                    bitmapToByteVerticalMonoColor(_temp, ref index, (int)(j * (255.0f / (int)_layeringMode)), _byteListToSend);
                                    break;
                                case newcolorMode.TriColor:

                                    // Full PWM passes layerNo 7 - (value - 1) + j, so a value of 4
                                    // gives 5, 6 and 7 for j from 1 to 3.
                                    if (_layeringStyle == LayeringStyle.FullPWM)
                                    bitmapToByteVerticalTriColorFullPWM(_temp, ref index, (7 - ((int)_layeringMode -1) + j), EsikAraligi, _blockRowNum, _byteListToSend, _panelFormatHeightLimit);
                                    else if (_layeringStyle == LayeringStyle.Decimal)
                                    {
                                        bitmapToByteVerticalTriColorDecimal(_temp, ref index, (int)(j * (255.0f / (int)_layeringMode)), _blockRowNum, _byteListToSend, _panelFormatHeightLimit);
                                    }
                                    break;
                            }
                        }
                        _temp.Dispose();
                    }
                    catch (Exception)
                    {
                        // Any exception while loading or packing, including a GetPixel read past
                        // the bitmap height, is reported with the key, and the search moves on to
                        // the next entry.
                        Functions.showUserAlert("Gönderilecek resim bulunamadı: " + pair.Key);
                    }

                }
            }
        }

        private void bitmapToByteVerticalTriColorDecimal(Bitmap b, ref int indexInByteList, int esik, int _blockRowNum, List<byte> _byteListToSend, int _panelFormatHeightLimit)
        {
            // Packs bands of _panelFormatHeightLimit rows. Each band is scanned column by column,
            // top to bottom, and a pixel sets a bit in the R, G or B byte when that channel
            // exceeds esik. The first pixel of a group sets bit 7 ((8 - 1) % 8) and the eighth
            // sets bit 0. Bytes are written only after every eighth pixel, in R, G, B order at
            // indexInByteList, and are then reset.
            Functions.LogMethod("DataPreparer");

            byte _byte1, _byte2, _byte3;
            _byte1 = _byte2 = _byte3 = 0;
            int pixelCount = 0;

            int asama2 = _panelFormatHeightLimit;
            for (int k = 0; k < _blockRowNum; k++)
                for (int i = 0; i < b.Width; i++)
                    for (int j = (k * asama2); j < (asama2 + (k * asama2)); j++)
                    {
                        pixelCount++;
                        if (b.GetPixel(i, j).R > esik)
                            _byte1 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));
                        if (b.GetPixel(i, j).G > esik)
                            _byte2 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));
                        if (b.GetPixel(i, j).B > esik)
                            _byte3 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));

                        if (pixelCount % 8 == 0)  //8'' ise bir byte gönder
                        {
                            _byteListToSend.Insert(indexInByteList, _byte1);
                            indexInByteList++;
                            _byteListToSend.Insert(indexInByteList, _byte2);
                            indexInByteList++;
                            _byteListToSend.Insert(indexInByteList, _byte3);
                            indexInByteList++;

                            _byte1 = _byte2 = _byte3 = 0;
                        }
                    }
        }

        private void bitmapToByteVerticalTriColorFullPWM(Bitmap b, ref int indexInByteList, int layerNo, int EsikAraligi, int _blockRowNum, List<byte> _byteListToSend, int _panelFormatHeightLimit)
        {
            // Uses the same bit order and R, G, B byte groups as the decimal packer, but the loops
            // go column first and then through each band. A channel bit is set when
            // Functions.GetBits3 of the channel value with layerNo returns 1. Each pixel also gets
            // a new debug entry at [layerNo, column, row] recording which channels were set.
            Functions.LogMethod("DataPreparer");

            byte _byte1, _byte2, _byte3;
            _byte1 = _byte2 = _byte3 = 0;
            int pixelCount = 0;

            int asama2 = _panelFormatHeightLimit;
            for (int i = 0; i < b.Width; i++)
                for (int k = 0; k < _blockRowNum; k++)
                    for (int j = (k * asama2); j < (asama2 + (k * asama2)); j++)
                    {
                        pixelCount++;
                        debug[layerNo, i, j] = new Functions.rnko();
                        if (Functions.GetBits3(b.GetPixel(i, j).R, layerNo, 1)== 1)
                        {
                            debug[layerNo, i, j].r = true;
                            _byte1 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));
                        }

                        if (Functions.GetBits3(b.GetPixel(i, j).G, layerNo, 1) == 1)
                        {
                            debug[layerNo, i, j].g = true;
                            _byte2 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));
                        }

                        if (Functions.GetBits3(b.GetPixel(i, j).B, layerNo, 1) == 1)
                        {
                            debug[layerNo, i, j].b = true;
                            _byte3 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));
                        }

                        if (pixelCount % 8 == 0)  //8'' ise bir byte gönder
                        {
                            _byteListToSend.Insert(indexInByteList, _byte1);
                            indexInByteList = indexInByteList + 1; ;
                            _byteListToSend.Insert(indexInByteList, _byte2);
                            indexInByteList = indexInByteList + 1; ;
                            _byteListToSend.Insert(indexInByteList, _byte3);
                            indexInByteList = indexInByteList + 1; ;

                            _byte1 = _byte2 = _byte3 = 0;
                        }
                    }
        }

        private void bitmapToByteVerticalMonoColor(Bitmap b, ref int indexInByteList, int esik, List<byte> _byteListToSend)
        {
            // Packs one byte per eight vertical pixels, column by column, setting a bit where red
            // exceeds esik; green and blue are not read.
            Functions.LogMethod("DataPreparer");

            byte _byte1 = 0;
            int pixelCount = 0;
            // The height is rounded up to a multiple of eight so every column ends on a byte
            // boundary. A height of 12 scans 16 rows; reads of rows 12 to 15 throw and are
            // swallowed, leaving those bits 0.
            int mod8shared = (int)Math.Ceiling(b.Height / 8.0) * 8;
            for (int i = 0; i < b.Width; i++)
                for (int j = 0; j < mod8shared; j++)
                {
                    pixelCount++;
                    try
                    {
                        if (b.GetPixel(i, j).R > esik)
                        {
                            _byte1 += (byte)(1 << ((8 - (pixelCount % 8)) % 8));
                        }
                    }
                    catch { } //Matrix boyutlandırılamıyorsa, negatif boşluk yaratıyorsa hata verir
                    
                    if (pixelCount % 8 == 0)  //8'' ise bir byte gönder
                    {
                        _byteListToSend.Insert(indexInByteList, _byte1);
                        _byte1 = 0;
                        indexInByteList = indexInByteList + 1; ;
                    }
                }
        }
    }
}
