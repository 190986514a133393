using System.Windows.Forms;

namespace ZalneMex
{
    /// <summary>
    /// Gönderim sırasında her pano için bir satır (etiket ve ilerleme çubuğu) gösterir
    /// </summary>
    public partial class TransmissionDialog : Form
    {
        /// <summary>
        /// Gönderilen pano sayısı
        /// </summary>
        public int count;

        /// <summary>
        /// panel1 scrolls when the rows outgrow the 200-pixel client height.
        /// </summary>
        public TransmissionDialog()
        {
            InitializeComponent();
        }
    }
}
