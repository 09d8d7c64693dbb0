// Stand-in for Play Games' managed wrappers over its native library (GooglePlayGames.Native.PInvoke):
// the base holder of a native pointer and the video capabilities read from one.
using System;
using System.Runtime.InteropServices;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.Native.PInvoke
{
    // Holds a native pointer; Dispose releases it through CallDispose, once.
    public abstract class BaseReferenceHolder : IDisposable
    {
        private HandleRef _selfPointer;
        private bool _disposed;

        protected BaseReferenceHolder(IntPtr pointer)
        {
            if (pointer == IntPtr.Zero)
            {
                throw new ArgumentException("A native pointer can't be zero.", "pointer");
            }
            _selfPointer = new HandleRef(this, pointer);
        }

        protected abstract void CallDispose(HandleRef selfPointer);

        protected HandleRef SelfPtr()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return _selfPointer;
        }

        public bool IsDisposed()
        {
            return _disposed;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            CallDispose(_selfPointer);
            _disposed = true;
            _selfPointer = new HandleRef(this, IntPtr.Zero);
        }
    }

    // The capture capabilities of the device, as the native library reports them.
    public class NativeVideoCapabilities
    {
        public bool IsCameraSupported { get; private set; }
        public bool IsMicSupported { get; private set; }
        public bool IsWriteStorageSupported { get; private set; }

        public NativeVideoCapabilities(bool cameraSupported, bool micSupported, bool writeStorageSupported)
        {
            IsCameraSupported = cameraSupported;
            IsMicSupported = micSupported;
            IsWriteStorageSupported = writeStorageSupported;
        }

        public static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            return pointer == IntPtr.Zero ? null : NativeHeap.Find<NativeVideoCapabilities>(pointer);
        }
    }
}
