/*
 * Generic event arguments that carry one streamed data value of type TData, fixed at construction.
 */
using System;

namespace Tobii.EyeX.Client.Foundation.Streaming
{
    public class StreamingDataEventArgs<TData> : EventArgs
    {
        public StreamingDataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; private set; }
    }
}
