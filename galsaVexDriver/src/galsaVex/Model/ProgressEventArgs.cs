/*
 * Event data that carries a progress count and its maximum, both fixed at construction.
 */
namespace galsaVex.Model;

public class ProgressEventArgs: EventArgs
{
    public int Count { get; private set; }
    public int Max { get; private set; }

    public ProgressEventArgs(int cnt, int max)
    {
        Count = cnt;
        Max = max;
    }
}
