/*
 * Lets a communicating object publish progress through one standard EventHandler event that
 * carries ProgressEventArgs.
 */
using System;
using galsaVex.Driver;
using galsaVex.Driver.Status;
using galsaVex.PortDriver;
using galsaVex.Model;

namespace galsaVex.Interfaces
{
    public interface ICommunicationProgress
    {
        event EventHandler<ProgressEventArgs> ProgressEvent;
    }
}
