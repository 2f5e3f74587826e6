/*
 * Command-line entry that picks a job from the first argument: create a certificate for a KCD file
 * with a change number, verify one with an optional change number, or run the InterMAP
 * verification, then print the resulting text.
 */
using System;
using KcdCert.Managers;
using ZalneRel;

namespace Example
{
    /// <summary>
    /// Does the native caller's part: certifies and verifies a KCD file that the user names.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "create")
            {
                Console.WriteLine(ZalneRelCertHash.CreateKcdCertForFile(args[1], args[2]));
            }
            else if ((args.Length == 2 || args.Length == 3) && args[0] == "verify")
            {
                // With only two arguments the change number is passed as null.
                Console.WriteLine(ZalneRelCertHash.VerifyKcdCertForFile(args[1], args.Length == 3 ? args[2] : null));
            }
            else if (args.Length == 2 && args[0] == "verify-intermap")
            {
                Console.WriteLine(VerifyInterMap(args[1]));
            }
            else
            {
                Console.WriteLine("usage: create <kcd file> <change number> | verify <kcd file> [<change number>] | verify-intermap <kcd file>");
                // Exit code 1 is only for an unknown command or a wrong argument count; a job that
                // fails still prints its message and returns 0.
                return 1;
            }

            return 0;
        }

        private static string VerifyInterMap(string fileName)
        {
            try
            {
                KcdCertFileManagerFactory.CreateIKcdCertFileManager().VerifyKcdCertForFileInterMAP(fileName);
                return "OK";
            }
            catch (Exception exc)
            {
                // Turns any failure into its message, so this job prints text the same way the
                // other two jobs do.
                return exc.Message;
            }
        }
    }
}
