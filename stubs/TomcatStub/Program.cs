// Stand-in for the Tomcat server that HTTPClient calls: serves helloworld/hi.jsp over HTTPS on 127.0.0.1:8443,
// with a self-signed certificate made at start, gzip-compressed when the request accepts gzip.
using System;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace TomcatStub
{
    class Program
    {
        static void Main(string[] args)
        {
            var request = new CertificateRequest("CN=localhost", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, 8443, listen => listen.UseHttps(certificate)));
            builder.Services.AddResponseCompression(options => options.EnableForHttps = true);
            var app = builder.Build();
            app.UseResponseCompression();
            app.MapGet("/helloworld/hi.jsp", () => Results.Content("<html><body><h1>Hello World</h1></body></html>", "text/html"));
            app.Run();
        }
    }
}
