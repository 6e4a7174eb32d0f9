// Stand-in for the order web API that Sample_HttpClient calls: HTTP on 127.0.0.1:5000,
// accepting the one user given as --username and --password, with bearer tokens it issues and revokes.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace OrderApiStub
{
    class Program
    {
        static readonly object[] OrderTypes = { new { id = 1, name = "Retail" }, new { id = 2, name = "Wholesale" }, new { id = 3, name = "Return" } };

        static void Main(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            string username = app.Configuration["username"] ?? throw new ArgumentException("--username is required");
            string password = app.Configuration["password"] ?? throw new ArgumentException("--password is required");
            var tokens = new ConcurrentDictionary<string, bool>();
            app.MapPost("/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["username"] != username || form["password"] != password)
                {
                    return Results.BadRequest(new { error = "invalid_grant" });
                }
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
                tokens[token] = true;
                return Results.Ok(new { token_type = "bearer", access_token = token });
            });
            app.MapGet("/api/Order/ListOrderType", (HttpRequest request) => tokens.ContainsKey(TokenOf(request)) ? Results.Ok(OrderTypes) : Results.Unauthorized());
            app.MapGet("/signout", (HttpRequest request) => tokens.TryRemove(TokenOf(request), out _) ? Results.Ok() : Results.Unauthorized());
            app.Run("http://127.0.0.1:5000");
        }

        static string TokenOf(HttpRequest request)
        {
            string[] parts = request.Headers.Authorization.ToString().Split(' ');
            return parts.Length == 2 && parts[0].Equals("bearer", StringComparison.OrdinalIgnoreCase) ? parts[1] : "";
        }
    }
}
