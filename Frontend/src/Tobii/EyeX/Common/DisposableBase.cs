/*
 * Gives subclasses the IDisposable pattern: an explicit Dispose runs Dispose(true) at most once
 * under a lock, then suppresses the finalizer, which otherwise calls Dispose(false).
 */
using System;

namespace Tobii.EyeX.Common
{
    /// <summary>
    /// Skeleton implementation of the IDisposable pattern.
    /// </summary>
	[CLSCompliant(true)]
	public abstract class DisposableBase : IDisposable
	{
		public bool IsDisposed
		{
			get
			{
				lock ( _lockObject )
				{
					return _isDisposed;
				}
			}
		}

		~DisposableBase()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			lock (_lockObject)
			{
				if (!_isDisposed)
				{
					Dispose(true);
					_isDisposed = true;
					GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// Receives true from Dispose() and false from the finalizer.
		/// </summary>
		protected abstract void Dispose(bool disposeManaged);

		private readonly object _lockObject = new object();
		private bool _isDisposed;
	}
}
