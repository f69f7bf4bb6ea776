/*
 * Data-free marker for the Unpair RF write, tagged with AllIdentify instead of firmware IDs.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RfUnpair
{
    [AllIdentify]
    [RfWriteCommand(Enums.RfCommand.Unpair)]
    [ClassNiceName("Unpair")]
    public class RfUnpairData
    {
    }
}
