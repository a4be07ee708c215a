/*
 * Declares one native call asking the Windows App Runtime library to make sure it is loaded.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
#nullable enable

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal static class NativeMethods
    {
        /// <summary>
        /// ExactSpelling binds only this exact export name, with no A or W suffixed variants.
        /// </summary>
        [DllImport("Microsoft.WindowsAppRuntime.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern Int32 WindowsAppRuntime_EnsureIsLoaded();
    }
}
