/*
 * Wraps a native handle to the result of a capture-capabilities query and exposes its status and
 * video capabilities through VideoManager calls. The base class holds the pointer, and CallDispose
 * releases it through the matching dispose function.
 */
namespace GooglePlayGames.Native.PInvoke
{
    using System;
    using System.Runtime.InteropServices;
    using GooglePlayGames.Native.Cwrapper;

    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(
                SelfPtr());
        }

        internal CommonErrorStatus.ResponseStatus GetStatus()
        {
            return VideoManager.
                VideoManager_GetCaptureCapabilitiesResponse_GetStatus(
                    SelfPtr());
        }

        internal bool RequestSucceeded()
        {
            // Any status above zero counts as success; zero and negative codes are failures.
            return GetStatus() > 0;
        }

        internal NativeVideoCapabilities GetData()
        {
            return NativeVideoCapabilities.FromPointer(VideoManager.
                VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(
                    SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer)
        {
            // A zero native pointer yields null rather than a wrapper around nothing.
            if (pointer.Equals(IntPtr.Zero))
            {
                return null;
            }

            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
