/*
 * Adds a certificate file to, or removes it from, the local machine's AuthRoot store. Main reads
 * the path from args[1] and the mode from args[2]'s follower, args[3]; the tokens at args[0] and
 * args[2] are never inspected.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace installationcerti
{
  class Program
    {
        static int Main(string[] args)
        {
            if (args.Length !=4) {
                Console.WriteLine("plaese input the absolute path of the certificate file along with the option (1/2) for installing or uninstaling");
                Console.WriteLine(" example: installationcerti.exe -c c:\\myfiles\\filename.cer -m 1/2 (1 for install, 2 for uninstall) ");
                return -1;
            }

            if (args.Length == 4)
            {
                string path;
                // For "-c c:\cert.cer -m 2", x is "2" and path is "c:\cert.cer".
                string x = args[3];

                try
                {
                    switch (x)
                    {
                        case "1":
                            path = args[1];
                            X509Certificate2 localCert = new X509Certificate2(path);
                            X509Store localTrustStore = new X509Store(StoreName.AuthRoot, StoreLocation.LocalMachine);
                            // ReadWrite is needed because both Add and Remove modify the store.
                            localTrustStore.Open(OpenFlags.ReadWrite);
                            localTrustStore.Add(localCert);
                            localTrustStore.Close();
                            break;
                        case "2":
                            path = args[1];
                            X509Certificate2 localCert1 = new X509Certificate2(path);
                            X509Store localTrustStore1 = new X509Store(StoreName.AuthRoot, StoreLocation.LocalMachine);
                            localTrustStore1.Open(OpenFlags.ReadWrite);
                            // The certificate to remove is built from the same file.
                            localTrustStore1.Remove(localCert1);
                            localTrustStore1.Close();
                            break;
                        default:
                            Console.WriteLine("error:Invalid selection. Please input 1 or 2 aftr -m(mode)for installing or uninstalling certificate.");
                            return -1;

                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is CryptographicException)
                {
                    // A missing, unreadable or undecodable certificate file.
                    Console.WriteLine("error:" + e.Message);
                    return -1;
                }
            }

            // Install and uninstall return 0; an unrecognised mode or a bad certificate file returns -1 above.
            return 0;
        }    
    }
}
