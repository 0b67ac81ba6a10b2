using System;
using System.Linq;
using BaseServer.Core;
using BaseServer.Core.Helper;
using SharedClasses.Authentication;

namespace Tests
{
    /// <summary>
    /// Starts the instance as the app does and prints "ready ID". Then, for each line
    /// "takeover TOKEN", the signed-in user of that token takes the instance over; the share
    /// commands are those of Shares.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Android.Content.PM.PackageManager.Install(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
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
                else
                {
                    Shares(instance, parts);
                }
            }
            instance.Dispose();
            return 0;
        }

        /// <summary>
        /// "share TOKEN PATH EMAIL PERMISSIONS" shares the node with the address, "unshare TOKEN
        /// NAME" deletes the share of that name, as the app's share pages do; "starttl" starts
        /// the TL server as the app's service does, which looks up the shares still waiting for
        /// their receiver's account. Each prints its command and result (as a number).
        /// </summary>
        private static void Shares(Instance instance, string[] parts)
        {
            if (parts[0] == "share")
            {
                var access = (SharedClasses.Defines.StorageAccessPermissions)int.Parse(parts[4]);
                Console.WriteLine("share " + (int)instance.CreateShare(parts[2], new[] { parts[3] }, new BrowserInstanceToken(parts[1], true, "en"), access).Result);
            }
            else if (parts[0] == "unshare")
            {
                var token = new BrowserInstanceToken(parts[1], true, "en");
                var share = instance.GetAllShares(instance.InstanceID, token).ResultList.First(s => s.Name == parts[2]);
                Console.WriteLine("unshare " + (int)instance.RemoveShare(instance.InstanceID, share.ID, token).Result);
            }
            else if (parts[0] == "starttl")
            {
                instance.StartTLServer();
                Console.WriteLine("starttl");
            }
        }
    }
}
