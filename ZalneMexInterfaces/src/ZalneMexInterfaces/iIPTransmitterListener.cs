namespace ZalneMex
{
    public interface iIPTransmitterListener
    {
        /// <summary>
        /// Gönderilecek datayı hazırlar, sonra sendWithTMD ya da sendWithoutTMD çağırır
        /// </summary>
        void sendDATAIP();
    }
}
