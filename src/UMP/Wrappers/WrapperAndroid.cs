using System;
using System.Runtime.InteropServices;

namespace UMP.Wrappers
{
    /// <summary>
    /// Android native wrapper helper utilities.
    /// </summary>
    class WrapperAndroid : INativeWrapperHelper
    {
        #region Native methods

        /// <summary>
        /// Must stay a const because DllImport arguments need a compile-time constant. LibraryName
        /// returns the same value, so both always name one native library.
        /// </summary>
        public const string LIBRARY_NAME = "UniversalMediaPlayer";

        /// <summary>
        /// Native implementation of NativeHelperInit
        /// </summary>
        /// <returns>An positive index if succeed</returns>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern int UMPNativeInit();

        /// <summary>
        /// Native implementation of NativeHelperUpdateIndex
        /// </summary>
        /// <param name="mpInstance">An instance of player</param>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern void UMPNativeUpdateIndex(
            int mpInstance);

        /// <summary>
        /// Native implementation of NativeHelperSetTexture
        /// </summary>
        /// <param name="mpInstance">An instance of player</param>
        /// <param name="texture">Pointer to texture</param>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern void UMPNativeSetTexture(
            int mpInstance, IntPtr texture);

        /// <summary>
        /// Native implementation of NativeHelperSetPixelsBuffer
        /// </summary>
        /// <param name="mpInstance">An instance of player</param>
        /// <param name="buffer">Pointer to shared buffer</param>
        /// <param name="width">The width of frame</param>
        /// <param name="height">The height of frame</param>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern void UMPNativeSetPixelsBuffer(
            int mpInstance, IntPtr buffer, int width, int height);

        /// <summary>
        /// Native implementation of NativeHelperUpdatePixelsBuffer
        /// </summary>
        /// <param name="mpInstance">An instance of player</param>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern void UMPNativeUpdateFrameBuffer(
            int mpInstance);

        /// <summary>
        /// Native implementation of NativeHelperUnityRenderCallback
        /// </summary>
        /// <returns>Pointer to unity render callback</returns>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetUnityRenderCallback();

        /// <summary>
        /// Native implementation of NativeHelperPlayCallback
        /// </summary>
        /// <returns>Pointer to unity play media callback</returns>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetPlayCallback();

        /// <summary>
        /// Native implementation of NativeHelperUpdateSuraceTextureCallback
        /// </summary>
        /// <returns>Pointer to unity set surface texture callback</returns>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetUpdateSurfaceTextureCallback();

        /// <summary>
        /// Native implementation of NativeHelperUpdateFrameBufferCallback
        /// </summary>
        /// <returns>Pointer to unity set shared buffer callback</returns>
        [DllImport(WrapperAndroid.LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetUpdateFrameBufferCallback();
        #endregion

        #region Public access
        /// <summary>
        /// Creates context to native wrapper
        /// </summary>
        public WrapperAndroid() : base()
        {
        }
        #endregion

        #region Abstract implementation - INativeWrapperHelper
        /// <summary>
        /// Checks native context is validate
        /// </summary>
        public Boolean IsValid
        {
            get
            {
                // Reports valid unconditionally; no native state is checked here.
                return true;
            }
        }

        /// <summary>
        /// Has access to the native library name
        /// </summary>
        public String LibraryName
        {
            get
            {
                return LIBRARY_NAME;
            }
        }

        /// <summary>
        /// Initializes native helper and returns the player index
        /// </summary>
        public int NativeHelperInit()
        {
            // The returned index identifies the native slot, positive on success. The other
            // methods receive it back as mpInstance.
            return UMPNativeInit();
        }

        /// <summary>
        /// Update ready player index in native slot
        /// </summary>
        /// <param name="mpInstance">Pointer to player instance</param>
        public void NativeHelperUpdateIndex(IntPtr mpInstance)
        {
            // The player instance is a slot index from NativeHelperInit, not a memory address, so
            // it is narrowed to int. On a 64-bit process a value outside the int range throws
            // OverflowException instead of being truncated.
            UMPNativeUpdateIndex((int)mpInstance);
        }

        /// <summary>
        /// Set texture to media player
        /// </summary>
        /// <param name="mpInstance">Pointer to player instance</param>
        /// <param name="texture">Pointer to texture</param>
        public void NativeHelperSetTexture(IntPtr mpInstance, IntPtr texture)
        {
            // The texture pointer is handed to native code for the given slot; the native side
            // must stay valid for as long as the slot uses it.
            UMPNativeSetTexture((int)mpInstance, texture);
        }

        /// <summary>
        /// Get texture from player
        /// </summary>
        public IntPtr NativeHelperGetTexture(IntPtr mpInstance)
        {
            // This wrapper has no texture getter, so callers always get IntPtr.Zero and must
            // handle it.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Update native texture from player
        /// </summary>
        public void NativeHelperUpdateTexture(IntPtr mpInstance, IntPtr texture)
        {
        }

        /// <summary>
        /// Set memory block where device render the frame
        /// </summary>
        public void NativeHelperSetPixelsBuffer(IntPtr mpInstance, IntPtr buffer, int width, int height)
        {
            // The buffer must hold a frame of the given width and height, because native code
            // writes frames into this memory.
            UMPNativeSetPixelsBuffer((int)mpInstance, buffer, width, height);
        }

        /// <summary>
        /// Update pixels buffer
        /// </summary>
        public void NativeHelperUpdatePixelsBuffer(IntPtr mpInstance)
        {
            UMPNativeUpdateFrameBuffer((int)mpInstance);
        }

        /// <summary>
        /// Get audio samples
        /// </summary>
        public IntPtr NativeHelperGetAudioSamples(IntPtr samples, int length)
        {
            // No audio samples are provided on this path; the result is always IntPtr.Zero.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Has access to native callback function in player plugin
        /// </summary>
        /// <returns>Return pointer to function which update video based of timestamp</returns>
        public IntPtr NativeHelperGetUnityRenderCallback()
        {
            // Returns a native function pointer owned by the plugin; it is passed on, never
            // invoked from managed code here.
            return WrapperAndroid.UMPNativeGetUnityRenderCallback();
        }

        /// <summary>
        /// Not implemented access to native callback function in player plugin
        /// </summary>
        public void NativeHelperSetUnityLogMessageCallback(IntPtr callback)
        {
        }

         /// <summary>
        /// Callback to play media
        /// </summary>
        public IntPtr NativeHelperPlayCallback()
        {
            return WrapperAndroid.UMPNativeGetPlayCallback();
        }

        /// <summary>
        /// Native callback pointer that refreshes the surface texture of a player slot.
        /// </summary>
        public IntPtr NativeHelperUpdateSurfaceTextureCallback()
        {
            return WrapperAndroid.UMPNativeGetUpdateSurfaceTextureCallback();
        }

        /// <summary>
        /// Native callback pointer that refreshes the shared frame buffer set by
        /// NativeHelperSetPixelsBuffer.
        /// </summary>
        public IntPtr NativeHelperUpdateFrameBufferCallback()
        {
            return WrapperAndroid.UMPNativeGetUpdateFrameBufferCallback();
        }
        #endregion
    }
}
