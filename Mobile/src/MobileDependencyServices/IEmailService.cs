/*
 * Sends an email through the platform, with three overloads that add body text and then attachment
 * file paths, each reporting success as a bool.
 */
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    internal interface IEmailService: IDependencyService
    {
        bool SendEmail(string receiverEmailAddress, string subject);
        bool SendEmail(string receiverEmailAddress, string subject, string content);
        bool SendEmail(string receiverEmailAddress, string subject, string content, string[] filesToAttach);
    }
}
