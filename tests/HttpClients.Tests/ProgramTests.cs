using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace HttpClients.Tests
{
    // Each test starts a stand-in from stubs/ and runs a built program against it with `dotnet X.dll`, as a user would.
    public class ProgramTests
    {
        static Process Start(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { RedirectStandardInput = true, RedirectStandardOutput = true };
            return Process.Start(info);
        }

        static string Dll(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, name);
        }

        static Process StartStub(string dll, string arguments)
        {
            Process stub = Start("dotnet", Dll(dll) + " " + arguments);
            string line;
            while ((line = stub.StandardOutput.ReadLine()) != null && !line.Contains("Now listening on"))
            {
            }
            return stub;
        }

        static string Output(Process process)
        {
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        [Fact]
        public void HTTPClientPrintsThePageBody()
        {
            using Process stub = StartStub("TomcatStub.dll", "");
            try
            {
                Assert.Contains("<h1>Hello World</h1>", Output(Start("dotnet", Dll("HTTPClient.dll") + " https://127.0.0.1:8443/helloworld/hi.jsp")));
            }
            finally
            {
                stub.Kill();
            }
        }

        static string RunSample(string password)
        {
            using Process stub = StartStub("OrderApiStub.dll", "--username alice --password secret");
            try
            {
                Process sample = Start("script", "-qec \"dotnet " + Dll("Sample_HttpClient.dll") + " http://127.0.0.1:5000 alice " + password + "\" /dev/null");
                // Five line ends answer any prompts, and closing input makes later reads see end
                // of input.
                sample.StandardInput.Write("\n\n\n\n\n");
                sample.StandardInput.Close();
                return Output(sample);
            }
            finally
            {
                stub.Kill();
            }
        }

        [Fact]
        public void SampleLogsInListsOrderTypesAndSignsOut()
        {
            string output = RunSample("secret");
            Assert.Contains("\"token_type\":\"bearer\",\"access_token\":", output);
            Assert.Contains("[{\"id\":1,\"name\":\"Retail\"}", output);
            Assert.Contains("OK", output);
        }

        [Fact]
        public void SampleWithAWrongPasswordPrintsTheStatusCode()
        {
            string output = RunSample("wrong");
            Assert.Contains("BadRequest", output);
            Assert.DoesNotContain("access_token", output);
        }
    }
}
