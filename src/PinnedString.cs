/*
 * Pins a string with a GCHandle so its characters keep a fixed address for P/Invoke until Dispose
 * releases the pin. An instance compares equal, by ordinal string comparison, to another
 * PinnedString or to a plain string with the same characters.
 */
using System;
using System.Runtime.InteropServices;

namespace Torritix.Client.Framework.Helper
{

    /// <summary>
    /// Pinned string wrapper that releases the pin when disposed - useful only for P/Invoke calls.
    /// </summary>
    public class PinnedString : IDisposable
    {
        private GCHandle _handle;
        private bool _disposedValue;


        public string Data { get; private set; }
        public PinnedString(string sourceData)
        {
            this.Data = sourceData ?? throw new ArgumentNullException("Null source data");
            this._handle = GCHandle.Alloc(this.Data, GCHandleType.Pinned); 
        }

        public char this[int index]
        {
            get
            {
                return Data[index];
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The checks are on the exact type, so an instance of a subclass is treated as neither
            // PinnedString nor string and compares unequal.
            Type objectType = obj.GetType();

            if (objectType == typeof(PinnedString))
            {
                PinnedString compareData = obj as PinnedString;
                return this.Data.Equals(compareData.Data);
            }
            else
            {
                if(objectType != typeof(string))
                {
                    return false;
                }

                return this.Data.Equals((string)obj);
            }
        }

        public override int GetHashCode()
        {
            return this.Data.GetHashCode();
        }


        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // Data is kept after Dispose, so the indexer and Equals still work once the pin is
                // gone.
                if (disposing)
                {
                    try
                    {
                        // Free throws InvalidOperationException for an unallocated handle, which
                        // is ignored so that Dispose does not fail.
                        _handle.Free();
                    }
                    catch (InvalidOperationException)
                    {

                    }
                   
                }
                _disposedValue = true;
            }

        }


        private bool IsAllocated()
        {
            return _handle.IsAllocated;
        }

    }
}
