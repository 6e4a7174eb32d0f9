/*
 * Fetches one URL and prints the response body to the console. Main hands the arguments to
 * MainAsync, which picks the URL, sets process-wide ServicePointManager options, then sends one
 * GET and reads the whole body as text.
 */
using System;
using System.Net;
using System.IO;
namespace HTTPClient
{
    class Program
    {
        static void Main(string[] args)
        {
            MainAsync(args);
        }
        static void MainAsync(string[] args)
        {
            string result = string.Empty;
            // Only the first argument is used; with none, the built-in default URL is requested.
            string url = args.Length > 0 ? args[0] : "https://192.168.15.204/helloworld/hi.jsp";
            IgnoreBadCertificates();

            // Set before WebRequest.Create because ServicePointManager settings are global and are
            // applied when the connection is made.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // Gzip-encoded bodies are decompressed before ReadToEnd, and gzip is advertised in the
            // request's Accept-Encoding header.
            httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip;
            // A non-success status or connection failure raises WebException out of Main, so
            // nothing is printed.
            using (HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                using (Stream stream = httpResponse.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        // The entire body is buffered in memory as UTF-8 unless a byte order mark
                        // indicates another encoding.
                        result = streamReader.ReadToEnd();
                    }
                }
            }

            Console.WriteLine(result);
        }
        public static void IgnoreBadCertificates()
        {
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
        }

        private static bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
    }
}
