/*
 * Gives the instance its RSA key pair on first start: when no private key is stored with the
 * instance, a new pair is generated, the private key is stored and the public key is handed to
 * the root server, from where other instances fetch it to encrypt what they send here.
 */
using System;
using BaseServer.Core.DAL;
using BaseServer.Core.TL.Helper;
using SharedClasses;
using SharedClasses.DependencyResolver;
using SharedClasses.ServerCommunication;

namespace BaseServer.Core.Helper
{
    public static class KeyPairGenerator
    {
        public static void GenerateRSAKeypairIfNecessary(Guid instanceId)
        {
            byte[] storedKey = new DataAccessSystemInstance(instanceId).GetInstanceRSAPrivateKey();
            if (storedKey != null && storedKey.Length > 0)
            {
                return;
            }

            var cryptor = Resolver.Resolve<IRSACryptor>();
            cryptor.GenerateKeyPair();
            if (!DataAccessSystem.UpdateRSAPrivateKey(instanceId, cryptor.GetRSAPrivateKey()))
            {
                Logging.LogError("Could not store the key pair of instance {0}.", instanceId);
                return;
            }
            var response = RootServerCommunicator.SetInstanceRSAPublicKey(instanceId, cryptor.GetRSAPublicKey());
            if (response == null || !response.Success)
            {
                Logging.LogError("The root server did not take the public key of instance {0}.", instanceId);
            }
        }
    }
}
