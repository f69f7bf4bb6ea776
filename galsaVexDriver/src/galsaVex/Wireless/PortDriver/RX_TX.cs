/*
 * Event argument types that carry one received or sent radio telegram, each stamped with the UTC
 * time at which the argument object was created.
 */
using System;

namespace galsaVex.Wireless.PortDriver
{
    public class Amb8626RxTelegramEventArgs : EventArgs
    {
        public Amb8626RxTelegram Rx { get; set; }
        public DateTime Timestamp { get; set; }
        public Amb8626RxTelegramEventArgs(Amb8626RxTelegram rx)
        {
            Rx = rx;
            Timestamp = DateTime.UtcNow;
        }
    }

    public class Amb8626TxTelegramEventArgs : EventArgs
    {
        public Amb8626TxTelegram Tx { get; set; }
        public DateTime Timestamp { get; set; }
        public Amb8626TxTelegramEventArgs(Amb8626TxTelegram tx)
        {
            Tx = tx;
            Timestamp = DateTime.UtcNow;
        }
    }

    
}
