/*
 * Drives the instance-side RootServerCommunicator calls against the root server that DeviceFixture
 * starts on a loopback port; joining the Device collection ensures that server and the environment
 * variables pointing to it exist first. Each test registers its own instance and user with fresh
 * Guids and a unique e-mail, so tests sharing one root server database never collide. The calls
 * follow the order a device needs: register the instance, create a user, sign in on the instance,
 * verify the token with the instance secret, then act as the owner.
 */
using System;
using System.IO;
using System.Linq;
using SharedClasses.Authentication;
using SharedClasses.Defines;
using SharedClasses.Models;
using SharedClasses.ServerCommunication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The instance's calls to the root server, made as the app makes them, against the root
    /// server stand-in on a loopback port.
    /// </summary>
    [Collection("Device")]
    public class RootServerCommunicatorTests
    {
        private static (Guid Id, string Secret) NewInstance()
        {
            var id = Guid.NewGuid();
            // A 16-character hex secret; the same value must be passed again whenever the instance
            // verifies a token.
            string secret = Guid.NewGuid().ToString("N").Substring(0, 16);
            // Registered with an empty owner Guid, so the instance starts with no owner.
            Assert.True(RootServerCommunicator.RequestInstanceCreation(id, secret, Guid.Empty, "Phone", OSType.Android, new byte[] { 1, 2 }).Success);
            return (id, secret);
        }

        private static string NewUser(string password)
        {
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            var response = RootServerCommunicator.RequestNewUserCreation(new User(email, "en", "Ann"), password);
            Assert.True(response.Success);
            Assert.NotEqual(Guid.Empty, response.UserID);
            return email;
        }

        [Fact]
        public void SignUpSignInAndTheInstanceVerifiesTheUsersToken()
        {
            var instance = NewInstance();
            string email = NewUser("secret pw");

            // Signing in gives a token string that BrowserInstanceToken parses; its InstanceID
            // must match the instance signed in on.
            var pair = RootServerCommunicator.AuthenticateUserOnInstance(instance.Id, email, "secret pw");
            var token = new BrowserInstanceToken(pair.BrowserInstanceToken, false, "en");
            Assert.Equal(instance.Id, token.InstanceID);

            // The instance exchanges the browser token for a verified one, identifying itself with
            // its id and secret.
            var verified = RootServerCommunicator.RequestLocalInstanceAccessToken(token, instance.Id, instance.Secret);
            Assert.Equal(token.UserID, verified.UserID);
            Assert.Equal(instance.Id, verified.InstanceID);
        }

        [Fact]
        public void TheOwnersDeviceSettingsAndDeviceList()
        {
            var instance = NewInstance();
            string email = NewUser("pw");
            var pair = RootServerCommunicator.AuthenticateUserOnInstance(instance.Id, email, "pw");
            var verified = RootServerCommunicator.RequestLocalInstanceAccessToken(new BrowserInstanceToken(pair.BrowserInstanceToken, true, "en"), instance.Id, instance.Secret);

            // The takeover comes before the settings calls and names the verified user's id as the
            // new owner.
            Assert.True(RootServerCommunicator.TakeOverInstance(verified, instance.Id, instance.Secret, verified.UserID).Success);
            Assert.True(RootServerCommunicator.SetDeviceSettings(verified, instance.Id, "Kitchen", true));

            var settings = RootServerCommunicator.GetDeviceSettings(verified, instance.Id);
            Assert.Equal(TLAPIResult.SUCCESS, settings.Result);
            Assert.Equal("Kitchen", settings.InstanceName);
            Assert.True(settings.InstanceHiddenWhenOffline);

            var devices = RootServerCommunicator.RequestGeneralSharesForUser(verified, instance.Id);
            var device = Assert.Single(devices.Instances);
            Assert.Equal(instance.Id, device.InstanceID);
            Assert.Equal("Kitchen", device.CustomInstanceName);
            Assert.True(device.IsOnline);
            Assert.Equal(email, device.Owner.Email);
        }
    }
}
