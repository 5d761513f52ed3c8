/*
 * Holds a managed array pinned through a GCHandle, so native code can be given a fixed address for
 * it during P/Invoke calls. The array either wraps the caller's own array, copies another
 * PinnedArray element by element, or is freshly allocated at a given size. Equality and hashing
 * work element by element. Dispose zeroes the elements, drops the array and releases the pin.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Torritix.Client.Framework.Helper
{

    /// <summary>
    /// Pinned native memory buffer wrapper that destroys the memory when disposed
    /// useful only for P/Invoke calls.  For other scenarios, better use managed buffers
    /// </summary>
    public class PinnedArray<T> : IDisposable where T : struct
    {
        /// <summary>
        /// The pin on _data. It stays allocated until Dispose frees it.
        /// </summary>
        private GCHandle _handle;
        private T[] _data;
        private bool _disposedValue;

        public int Length { get; private set; }
        public PinnedArray(T[] sourceData)
        {
            // The caller's array itself is pinned, not a copy. Writes through either reference are
            // seen by both, and Dispose clears the caller's array too.
            this.Data = sourceData ?? throw new ArgumentNullException(nameof(sourceData), "Null source array");
            Length = sourceData.Length;
            this._handle = GCHandle.Alloc(this.Data, GCHandleType.Pinned);           
        }

        public PinnedArray(PinnedArray<T> sourceData)
        {
            if(sourceData == null)
            {
                throw new ArgumentNullException(nameof(sourceData), "Null source object");
            }

            // The copy gets its own array and its own pin, independent of the source.
            _data = new T[sourceData.Length];
            for (int i = 0; i < sourceData.Length; i++)
            {
                _data[i] = sourceData[i];
            }
            Length = sourceData.Length;

            this._handle = GCHandle.Alloc(this.Data, GCHandleType.Pinned);
        }
        public PinnedArray(int size)
        {
            this.Length = size;
            // Elements start at default(T). A negative size throws when the array is created.
            this.Data = new T[size];
            this._handle = GCHandle.Alloc(this.Data, GCHandleType.Pinned);
        }
        public virtual T[] Data
        {
            get { return _data; }
            // The setter keeps Length in step with the array, giving 0 for null.
            private set 
            {
                _data = value;
                Length = (_data?.Length??0);
            }
        }

        public T this[int index]
        {
            get
            {
                return Data[index];
            }
            set
            {
                Data[index] = value;
            }
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
            {
                return false;
            }

            PinnedArray<T> compareData = obj as PinnedArray<T>;

            if(compareData == null)
            {
                return false;
            }

            if(this.Length != compareData.Length)
            {
                return false;
            }

            for (int i = 0; i < this.Length; i++)
                if (!EqualityComparer<T>.Default.Equals(this[i], compareData[i]))
                    return false;
            return true;

        }

        public override int GetHashCode()
        {
            // The hash is seeded with Length and folds in each element's hash. For example, two
            // elements hashing to 1 and 2 give 2*31+1 = 63, then 63*31+2 = 1955.
            int hash = this.Length;
            for (int i = 0; i < this.Length; i++)
                hash = hash * 31 + EqualityComparer<T>.Default.GetHashCode(this[i]);
            return hash;
        }


        private bool IsAllocated()
        {
            return _handle.IsAllocated;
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
                if (disposing)
                {

                    if (Data != null)
                    {
                        // Zeroing the elements first wipes the data from the pinned buffer before
                        // the reference is dropped.
                        Array.Clear(this.Data, 0, this.Data.Length);
                        Length = 0;
                        Data = null;
                    }

                    try
                    {
                        // Free throws InvalidOperationException when the handle is not allocated,
                        // and that case is ignored.
                        _handle.Free();
                    }
                    catch (InvalidOperationException)
                    {

                    }
                }
                // Any later Dispose call does nothing.
                _disposedValue = true;
            }

        }

    }
}
