using System.Windows.Forms;

namespace ZalneMex
{
    /// <summary>
    /// Listeye elle pano ekleme penceresi
    /// </summary>
    public partial class AddIPWindow : Form
    {
        /// <summary>
        /// The OK and Cancel buttons close the dialog through their DialogResult.
        /// </summary>
        public AddIPWindow()
        {
            InitializeComponent();
        }
    }
}
