/*
 * Exposes static entry points, with parameters marshaled as ANSI strings, that create or verify a
 * KcdCert for a file through one shared manager. Each entry point reports success as "OK" and
 * failure as the caught exception's message, without throwing.
 */
using System;
using System.Runtime.InteropServices;
using KcdCert.Managers;


namespace ZalneRel
{
  public static class ZalneRelCertHash
  {
    static readonly IKcdCertFileManager KcdCertFileManager ;
    static ZalneRelCertHash()
    {
      // Runs once, before first use of the class; both methods share this instance.
      KcdCertFileManager = KcdCert.Managers.KcdCertFileManagerFactory.CreateIKcdCertFileManager();
    }

    public static string CreateKcdCertForFile([MarshalAs(UnmanagedType.LPStr)] string fileName ,
                                              [MarshalAs(UnmanagedType.LPStr)] string changeNumber )
    {
      String retVal = "OK";
      try
      {
        KcdCertFileManager.ComputeKcdCertForFileAndWriteCertFile(fileName, changeNumber);
      }
      catch (Exception exc )
      {
        // Callers must check for "OK", since any error text comes back as an ordinary string.
        retVal = exc.Message;
      }

      return retVal;
    }

    public static string VerifyKcdCertForFile([MarshalAs(UnmanagedType.LPStr)] string fileName ,
                                              [MarshalAs(UnmanagedType.LPStr)] string changeNumber )
    {
      String retVal = "OK";
      try
      {
        // Failures surface here only as exceptions, so the call returns "OK" unless this call
        // throws.
        KcdCertFileManager.VerifyKcdCertForFileTurboEWID(fileName, changeNumber);
      }
      catch (Exception exc)
      {
        retVal = exc.Message;
      }

      return retVal;
    }

  }
}
