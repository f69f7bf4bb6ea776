using System;

namespace galsaVex.Wireless.DriverSimple
{
    /// <summary>
    /// Describes one command for a device, with its parameter bytes and the answer bytes it gets
    /// back.
    /// </summary>
    public class SimplePendingCommand
    {
        /// <summary>
        /// internal id of the command
        /// </summary>
        public uint CommandId { get; set; }

        /// <summary>
        /// actual command to be executed
        /// </summary>
        public byte Command {get; set;}

        /// <summary>
        /// time when the command will timeout, if set to DateTime.MinValue, the command will be executed without any answer expected,
        /// allowing to send a batch of commands without waiting for each answer.
        /// </summary>
        public DateTime TimeOutAt { get; set; }

        /// <summary>
        /// parameter data of the command, allows for the serialization of custom objects. If no parameter data is needed, initiate to byte().
        /// </summary>
        public byte[] ParameterData { get; set; }

        /// <summary>
        /// object containing the answer data of executing a command, can bee used for the deserialization of custom objects, initiate to byte() if the command
        /// will not be awswered, or no answer data is needed.
        /// </summary>
        public byte[] AnswerData { get; set; }

        public SimplePendingCommand()
        {
            // Both arrays start out empty rather than null, so code that serializes or reads them
            // needs no null check.
            ParameterData = new byte[0];
            AnswerData = new byte[0];
        }
    }
}
