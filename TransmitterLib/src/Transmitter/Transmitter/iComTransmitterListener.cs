/*
 * Declares two callback interfaces: one extending iTransmitterListener with send, completion and
 * received-data notifications, and one with a single log toggle.
 */
using Utils;

namespace TransmitterLib
{
    public interface iComTransmitterListener : iTransmitterListener
    {
        void sendDATA();
        
        void sendComplete();
        
        void configDataReceived(string receivedData);
        
        
        void dataReceived(string s);
    }

    public interface iLoggerListener
    {
        void toggleLog();
    }
}
