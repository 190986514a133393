using System.IO.Ports;
using System.Windows.Forms;
using Utils;

namespace TransmitterLib
{
    public enum LoggerId
    {
        pcIn = 0,
        pcOut = 1,
        simIn = 2,
        simOut = 3,
        log = 4
    }
}
