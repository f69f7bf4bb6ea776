/*
 * Reports whether more than timeoutMs milliseconds have passed since a TickCount start.
 */
using System;

public static class Ticks
{
  public static bool TimedOut(int startTicks, double timeoutMs)
  {
    return (Environment.TickCount - startTicks) > timeoutMs;
  }
}
