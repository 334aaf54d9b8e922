using System;
using DRANENEX.Valsalin.OAuth.ClientSdk;

namespace TokenExample
{
    /// <summary>
    /// Gets an access token from a token service and prints it with the service's message.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: TokenExample.exe SERVICE_ADDRESS KEY SECRET");
                return 1;
            }
            TokenManager manager = new TokenManager(args[0], args[1], args[2]);
            Console.WriteLine("Token: " + manager.GetToken());
            Console.WriteLine("Message: " + manager.Message);
            return 0;
        }
    }
}
