using System;
using System.Threading.Tasks;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM
{
    /// <summary>
    /// includes the retry function for writing EEPROM
    /// </summary>
    public abstract class BaseEEPROMDataWriter_HF3A : IObjectCustomWriter
    {
        // Maximum number of retry attempts
        private const int DefaultRetries = 8;

        /// <summary>
        /// Base status, must be implemented in the writer for the correct product
        /// </summary>
        /// <param name="functions"></param>
        /// <returns></returns>
        public abstract Task<PortDriver.PellaRa.Status> WriteImplementation (IObjectCustomReadWriteFunctions functions);

        /// <summary>
        /// Tries WriteImplementation up to MaxRetries times and returns on the first OK. With a
        /// MaxRetries of zero or less no write is made and RX_TIMEOUT is returned.
        /// </summary>
        public async Task<PortDriver.PellaRa.Status> Write (IObjectCustomReadWriteFunctions functions)
        {
            // Retry loop
            var attempt = 0;
            while ( attempt < MaxRetries )
            {
                var status = await WriteImplementation (functions);
                if ( status == PortDriver.PellaRa.Status.NO_ERROR )
                {
                    return status;
                }
                // If not the last attempt, wait 0.5 seconds per attempt made before retrying
                if ( attempt < MaxRetries - 1 )
                {
                    // Back-off grows linearly: 500, 1000, 1500 ms and so on. With the default of 8
                    // attempts that adds up to 14 s of waiting.
                    await Task.Delay (500 * ( attempt + 1 ));
                }

                attempt++;
            }

            // Every failure is reported as RX_TIMEOUT, whatever status the last attempt returned.
            return PortDriver.PellaRa.Status.RX_TIMEOUT;
        }

        public int MaxRetries { get; set; } = DefaultRetries;
    }
}
