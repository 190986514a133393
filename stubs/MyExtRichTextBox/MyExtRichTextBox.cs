// Stand-in for the outside MyExtRichTextBox control (a RichTextBox that holds embedded
// objects; not served by any package registry). Only the members the project calls are
// here: a RichTextBox whose text holds one object character (U+FFFC) for each embedded
// control, SelectionType answering Object on it, and GetMyObjectByCharPosition.
using System.Collections.Generic;
using System.Windows.Forms;

namespace MyExtRichTextBox
{
    public class MyExtRichTextBox : RichTextBox
    {
        public const char ObjectChar = '\uFFFC';
        private readonly List<Control> objects = new List<Control>();

        /// <summary>Puts the control at the caret; its Name is what the preparers read.</summary>
        public void InsertMyObject(Control control)
        {
            int before = countObjects(SelectionStart);
            SelectedText = ObjectChar.ToString();
            objects.Insert(before, control);
        }

        public Control GetMyObjectByCharPosition(int position)
        {
            if (position >= Text.Length || Text[position] != ObjectChar)
                return null;
            return objects[countObjects(position)];
        }

        public new RichTextBoxSelectionTypes SelectionType
        {
            get
            {
                if (SelectionLength == 1 && SelectionStart < Text.Length && Text[SelectionStart] == ObjectChar)
                    return RichTextBoxSelectionTypes.Object;
                return base.SelectionType;
            }
        }

        private int countObjects(int end)
        {
            int count = 0;
            string text = Text;
            for (int i = 0; i < end && i < text.Length; i++)
                if (text[i] == ObjectChar)
                    count++;
            return count;
        }
    }
}
