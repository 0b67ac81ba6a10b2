namespace SharedClasses.Models
{
    public class User
    {
        public User(string email, string language, string userName)
        {
            EMail = email;
            Language = language;
            UserName = userName;
        }

        public string EMail { get; set; }

        public string Language { get; set; }

        public string UserName { get; set; }
    }
}
