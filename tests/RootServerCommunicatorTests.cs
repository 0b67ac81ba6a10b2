using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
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
        private readonly DeviceFixture fixture;

        public RootServerCommunicatorTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        private static (Guid Id, string Secret) NewInstance()
        {
            var id = Guid.NewGuid();
            string secret = Guid.NewGuid().ToString("N").Substring(0, 16);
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

            var again = RootServerCommunicator.RequestNewUserCreation(new User(email, "en", "Bob"), "other");
            Assert.False(again.Success);
            Assert.False(string.IsNullOrEmpty(again.ErrorMessage));
            Assert.Null(RootServerCommunicator.AuthenticateUserOnInstance(instance.Id, email, "wrong"));

            var pair = RootServerCommunicator.AuthenticateUserOnInstance(instance.Id, email, "secret pw");
            var token = new BrowserInstanceToken(pair.BrowserInstanceToken, false, "en");
            Assert.Equal(instance.Id, token.InstanceID);

            var verified = RootServerCommunicator.RequestLocalInstanceAccessToken(token, instance.Id, instance.Secret);
            Assert.Equal(token.UserID, verified.UserID);
            Assert.Equal(instance.Id, verified.InstanceID);

            var forged = new BrowserInstanceToken(string.Join("_", "IT", token.UserID.ToString("N"), instance.Id.ToString("N"), "deadbeef"), false, "en");
            Assert.Null(RootServerCommunicator.RequestLocalInstanceAccessToken(forged, instance.Id, instance.Secret));
            Assert.Null(RootServerCommunicator.RequestLocalInstanceAccessToken(token, instance.Id, "not the secret"));
        }

        [Fact]
        public void TheOwnersDeviceSettingsAndDeviceList()
        {
            var instance = NewInstance();
            string email = NewUser("pw");
            var pair = RootServerCommunicator.AuthenticateUserOnInstance(instance.Id, email, "pw");
            var verified = RootServerCommunicator.RequestLocalInstanceAccessToken(new BrowserInstanceToken(pair.BrowserInstanceToken, true, "en"), instance.Id, instance.Secret);

            Assert.False(RootServerCommunicator.SetDeviceSettings(verified, instance.Id, "Kitchen", true));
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

        [Fact]
        public void GoogleSignInAcceptsEachCodeOfTheAuthorizePageOnce()
        {
            var instance = NewInstance();
            var handler = new HttpClientHandler { AllowAutoRedirect = false };
            using (var client = new HttpClient(handler))
            {
                var answer = client.GetAsync(fixture.Root.Prefix + "o/oauth2/authorize?redirect_uri=" + Uri.EscapeDataString("http://localhost/back") + "&state=s1&login_hint=g@example.com").Result;
                Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
                var back = HttpUtility.ParseQueryString(answer.Headers.Location.Query);
                Assert.Equal("s1", back["state"]);

                var signedIn = RootServerCommunicator.LoginWithGoogleOAuth2Code(back["code"], "en", instance.Id);
                Assert.NotNull(new BrowserInstanceToken(signedIn.TokenPair.BrowserInstanceToken, false, "en"));
                Assert.Equal("g@example.com", RootServerCommunicator.RequestUserDetails("g@example.com").Email);
                Assert.Null(RootServerCommunicator.LoginWithGoogleOAuth2Code(back["code"], "en", instance.Id));
            }
        }
    }
}
