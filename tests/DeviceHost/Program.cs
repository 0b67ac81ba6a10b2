using System;
using BaseServer.Core;
using BaseServer.Core.Helper;
using SharedClasses.Authentication;

namespace Tests
{
    /// <summary>
    /// Starts the instance as the app does and prints "ready ID". Then, for each line
    /// "takeover TOKEN", the signed-in user of that token takes the instance over.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Device.RegisterServices();
            var instance = Instance.LoadInstance();
            KeyPairGenerator.GenerateRSAKeypairIfNecessary(instance.InstanceID);
            ServerSingleton.Instance.InitComponents(instance.InstanceID);
            Console.WriteLine("ready " + instance.InstanceID.ToString("N"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(' ');
                if (parts[0] == "takeover")
                {
                    Console.WriteLine("takeover " + instance.TakeOverInstance(new BrowserInstanceToken(parts[1], true, "en")));
                }
            }
            instance.Dispose();
            return 0;
        }
    }
}
