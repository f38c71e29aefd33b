/*
 * Wraps one received protocol message so CommandReceived subscribers can read it through Command.
 */
using System;

namespace ObdaRio
{
    public class CommandEventArgs : EventArgs
    {
        ProtoBase command;
        public CommandEventArgs(ProtoBase cmd)
        {
            command = cmd;
        }

        public ProtoBase Command
        {
            get { return command; }
        }
    }
}
