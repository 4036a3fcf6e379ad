/*
 * Streams data of a generic type: callers toggle the stream, read the current item, await the next
 * within a timeout, or subscribe.
 */
using System;
using System.Threading.Tasks;

namespace Tobii.EyeX.Client.Foundation.Streaming
{
    public interface IStreamingDataProvider<TData> : IDisposable
    {
        bool IsDataStreamEnabled { get; set; }
        TData Current { get; }
        Task<TData> GetNextDataAsync(TimeSpan timeout);
        event EventHandler<StreamingDataEventArgs<TData>> Data;
    }
}
