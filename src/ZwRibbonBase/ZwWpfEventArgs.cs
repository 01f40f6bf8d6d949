/*
 * Event arguments that carry one object payload, which can be replaced after construction.
 */
using System;

namespace ZwRibbonBase
{
    public class ZwWpfEventArgs : EventArgs
    {
        public ZwWpfEventArgs(object data)
        {
            Data = data;
        }

        public object Data { get; set; }
    }
}
