/*
 * Declares the COM interface IDocHostShowUI and the two structures its methods take, so a managed
 * object can implement it and receive a page's message text, caption and box type, returning the
 * chosen button through plResult.
 */
using System;
using System.Runtime.InteropServices;

namespace AltaTor.Addin
{
    /// <summary>
    /// COM declarations the browser site implements to show the page's message boxes itself.
    /// </summary>
    internal static class UnsafeNativeMethods
    {
        /// <summary>
        /// The Guid must stay the native interface's IID, and the methods must stay in this order,
        /// because an IUnknown-based interface is bound by vtable slot, not by name.
        /// </summary>
        [ComImport, Guid("C4D244B0-D43E-11CF-893B-00AA00BDCE1A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDocHostShowUI
        {
            void ShowMessage(ref _RemotableHandle hwnd, [MarshalAs(UnmanagedType.LPWStr)] string lpstrText, [MarshalAs(UnmanagedType.LPWStr)] string lpstrCaption, uint dwType, [MarshalAs(UnmanagedType.LPWStr)] string lpstrHelpFile, uint dwHelpContext, out int plResult);

            void ShowHelp(ref _RemotableHandle hwnd, [MarshalAs(UnmanagedType.LPWStr)] string pszHelpFile, uint uCommand, uint dwData, tagPOINT ptMouse, [MarshalAs(UnmanagedType.IDispatch)] object pDispatchObjectHit);
        }

        /// <summary>
        /// Sequential layout with Pack = 4 must match the native structure, so these fields must
        /// not be reordered or retyped.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct _RemotableHandle
        {
            public int fContext;
            public IntPtr u;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct tagPOINT
        {
            public int x;
            public int y;
        }
    }
}
