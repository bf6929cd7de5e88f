using System;
using System.Globalization;
using ERP.ProductLicensingServer.Messages;

namespace Examples
{
    // An activation request for two products, encoded with the key from the command line and decoded into a new object.
    public static class LicensingExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: licensing KEY");
                return 2;
            }
            // A Windows client always has a named UI culture, which the reader requires; LANG=C gives none.
            if (CultureInfo.CurrentUICulture.Name == "")
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            var request = new ActivationRequestBodyDto();
            request.AddProductRequest(new ActivationProductRequestDto { ProductKey = "SurveyRoutes", LicenseKeyStr = "3001-0001" });
            request.AddProductRequest(new ActivationProductRequestDto { ProductKey = "Airflow", WithdrawActivation = true });
            var encoded = request.EncodeToString(args[1]);
            Console.WriteLine("encoded: " + encoded.Length + " characters");

            var decoded = new ActivationRequestBodyDto();
            if (!decoded.DecodeFromString(encoded, args[1]))
            {
                Console.Error.WriteLine("decoding failed");
                return 1;
            }
            Console.WriteLine($"machine {decoded.MachineName}, key {decoded.MachineKey}, user {decoded.UserName}, culture '{decoded.MachineUICulture}'");
            Console.WriteLine($"request {decoded.RequestId} sent {decoded.RequestSendTime:s}, client IP {request.ClientIp}");
            foreach (var product in decoded.ProductRequests)
                Console.WriteLine($"product {product.ProductKey}, licence key {product.LicenseKeyStr ?? "(none)"}, withdraw {product.WithdrawActivation}");
            return 0;
        }
    }
}
