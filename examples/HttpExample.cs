using System;
using Utilities;

namespace Examples
{
    // HttpService: GET a URL and print status and length; with ERP_CHECK_IP_ADDRESS set, also the client IP.
    public static class HttpExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: http URL");
                return 2;
            }
            try
            {
                var body = HttpService.Default.Get(args[1]);
                // Get returns only the body and throws on a status outside 2xx.
                Console.WriteLine($"status: success (2xx), length: {body.Length} characters");
            }
            catch (Exception e)
            {
                // A failed status throws HttpRequestException; a failed connection comes wrapped in AggregateException.
                Console.WriteLine("failed: " + e.GetBaseException().Message);
                return 1;
            }
            if (Environment.GetEnvironmentVariable("ERP_CHECK_IP_ADDRESS") != null)
                Console.WriteLine("client IP: " + HttpService.Default.GetIp());
            return 0;
        }
    }
}
