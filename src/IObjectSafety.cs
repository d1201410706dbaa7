/*
 * Imports the COM IObjectSafety interface, through which a host queries and sets safety options
 * per interface ID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
     
namespace WindowsKeychainBarcodeScanner{
   [ComImport]
   [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   internal interface IObjectSafety
   {
      /// <summary>
      /// HRESULTs come back as the int result rather than as thrown exceptions.
      /// </summary>
      [MethodImpl(MethodImplOptions.PreserveSig)]
      int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

      [MethodImpl(MethodImplOptions.PreserveSig)]
      int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
   }
}
