// Stand-in for the CUDLR remote debug console: its server never runs.
using System;

namespace CUDLR
{
    public static class Server
    {
        public static bool IsActive()
        {
            return false;
        }
    }

    /// <summary>
    /// Marks a console command.
    /// </summary>
    public class CommandAttribute : Attribute
    {
    }
}
