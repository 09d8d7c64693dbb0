// Stand-in for Play Games' native C library (GooglePlayGames.Native.Cwrapper): the video manager's
// capture-capabilities response functions over a small in-memory heap keyed by pointer.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        // Success values are above zero, errors below.
        public enum ResponseStatus
        {
            VALID = 1,
            VALID_BUT_STALE = 2,
            ERROR_LICENSE_CHECK_FAILED = -1,
            ERROR_INTERNAL = -2,
            ERROR_NOT_AUTHORIZED = -3,
            ERROR_VERSION_UPDATE_REQUIRED = -4,
            ERROR_TIMEOUT = -5
        }
    }

    // The native heap: objects live under a pointer until they are disposed.
    internal static class NativeHeap
    {
        private static readonly Dictionary<IntPtr, object> _objects = new Dictionary<IntPtr, object>();
        private static long _next = 0x1000;

        internal static IntPtr Add(object value)
        {
            lock (_objects)
            {
                _next += 0x10;
                var pointer = new IntPtr(_next);
                _objects[pointer] = value;
                return pointer;
            }
        }

        internal static T Get<T>(IntPtr pointer) where T : class
        {
            lock (_objects)
            {
                object value;
                if (!_objects.TryGetValue(pointer, out value) || !(value is T))
                {
                    throw new InvalidOperationException("No native " + typeof(T).Name + " at 0x" + pointer.ToString("x"));
                }
                return (T)value;
            }
        }

        internal static T Find<T>(IntPtr pointer) where T : class
        {
            lock (_objects)
            {
                object value;
                return _objects.TryGetValue(pointer, out value) ? value as T : null;
            }
        }

        internal static void Remove(IntPtr pointer)
        {
            lock (_objects)
            {
                _objects.Remove(pointer);
            }
        }
    }

    public static class VideoManager
    {
        private class CaptureCapabilitiesResponse
        {
            public CommonErrorStatus.ResponseStatus Status;
            public IntPtr Capabilities;
        }

        // Test/example hook: creates a native response (status and capabilities, which may be null) and
        // returns its pointer.
        public static IntPtr CreateCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus status,
            NativeVideoCapabilities capabilities)
        {
            IntPtr data = capabilities == null ? IntPtr.Zero : NativeHeap.Add(capabilities);
            return NativeHeap.Add(new CaptureCapabilitiesResponse { Status = status, Capabilities = data });
        }

        // Test/example hook: whether the response still lives (it is gone once disposed).
        public static bool CaptureCapabilitiesResponseExists(IntPtr response)
        {
            return NativeHeap.Find<CaptureCapabilitiesResponse>(response) != null;
        }

        /// <summary>
        /// Unlike the real Play Games wrapper, where this is an extern call into the native
        /// library, this stub only removes the response and the capabilities it points to from
        /// NativeHeap, and it throws for an unknown pointer.
        /// </summary>
        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
            var response = NativeHeap.Get<CaptureCapabilitiesResponse>(self.Handle);
            NativeHeap.Remove(response.Capabilities);
            NativeHeap.Remove(self.Handle);
        }

        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            return NativeHeap.Get<CaptureCapabilitiesResponse>(self.Handle).Status;
        }

        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            return NativeHeap.Get<CaptureCapabilitiesResponse>(self.Handle).Capabilities;
        }
    }
}
