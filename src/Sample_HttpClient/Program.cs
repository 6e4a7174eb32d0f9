/*
 * Logs in to a server by posting a form-encoded username and password to /token, prints the JSON
 * reply and reads its token type and access token into a TokenInfo. It then sends two GET
 * requests, /api/Order/ListOrderType and then /signout, each carrying an Authorization header
 * built from that token. Command-line arguments give the base URI, username and password, with
 * defaults for any that are missing. Each request uses its own client, and Console.ReadKey pauses
 * between steps.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using HttpClient;

namespace HttpClient
{
    class Program
    {
        /// <summary>
        /// Wait blocks until the whole async flow, including every key pause, finishes; any
        /// exception from it surfaces wrapped in an AggregateException.
        /// </summary>
        static void Main(string[] args)
        {
            HttpClientAsync(args).Wait();
        }

        private async static Task HttpClientAsync(string[] args)
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                // Arguments are positional (0 base URI, 1 username, 2 password), and each is
                // guarded by args.Length, so passing only one argument keeps the default
                // credentials.
                var baseUri = args.Length > 0 ? args[0] : "http://192.168.0.222:5000";
                client.BaseAddress = new Uri(baseUri);
                client.DefaultRequestHeaders.Accept.Clear();

                List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
                paramList.Add(new KeyValuePair<string, string>("username", args.Length > 1 ? args[1] : "******"));
                paramList.Add(new KeyValuePair<string, string>("password", args.Length > 2 ? args[2] : "******"));

                HttpResponseMessage response = client.PostAsync(baseUri + "/token", new FormUrlEncodedContent(paramList)).Result;
                if (response.IsSuccessStatusCode)
                {
                    string responseJson = await response.Content.ReadAsStringAsync();
                    Console.WriteLine(responseJson);
                    Console.ReadKey();
                    // lay ket qua tu Login
                    TokenInfo tokenInfo = JsonConvert.DeserializeObject<TokenInfo>(responseJson);
                    using (System.Net.Http.HttpClient client1 = new System.Net.Http.HttpClient())
                    {
                        client1.BaseAddress = new Uri(baseUri);
                        client1.DefaultRequestHeaders.Accept.Clear();
                        // The header value is token_type, a space, then access_token, e.g. "bearer
                        // abc123". A property missing from the JSON stays null and concatenates as
                        // an empty string.
                        client1.DefaultRequestHeaders.Add("Authorization", tokenInfo.token_type + " " + tokenInfo.access_token);
                        // phần này sẽ gọi tới các phương thức thuộc API tiếp theo
                        HttpResponseMessage responseNext = client1.GetAsync(baseUri + "/api/Order/ListOrderType").Result;
                        Console.WriteLine(tokenInfo.token_type + " " + tokenInfo.access_token);
                        if (responseNext.IsSuccessStatusCode)
                        {
                            string responseJson1 = await responseNext.Content.ReadAsStringAsync();
                            Console.WriteLine(responseJson1);
                            Console.ReadKey();
                        }
                        else
                        {
                            Console.WriteLine("False-1");
                            Console.ReadKey();
                        }
                    }
                    using (System.Net.Http.HttpClient client2 = new System.Net.Http.HttpClient())
                    {
                        client2.BaseAddress = new Uri(baseUri);
                        client2.DefaultRequestHeaders.Accept.Clear();
                        client2.DefaultRequestHeaders.Add("Authorization", tokenInfo.token_type + " " + tokenInfo.access_token);

                        // The signout URL is printed and a key press awaited before the request is
                        // sent.
                        Console.WriteLine(baseUri + "/signout");
                        Console.ReadKey();
                        HttpResponseMessage responseNext = client2.GetAsync(baseUri + "/signout").Result;

                        if (responseNext.IsSuccessStatusCode)
                        {
                            Console.WriteLine("OK");
                            Console.ReadKey();
                        }
                        else
                        {
                            Console.WriteLine("False-2");
                            Console.ReadKey();
                        }
                    }
                }
                else
                {
                    // After a failed login, only the status code is printed, and neither token
                    // request is made.
                    Console.WriteLine(response.StatusCode);
                    Console.ReadKey();
                }
            }
        }
    }
}
