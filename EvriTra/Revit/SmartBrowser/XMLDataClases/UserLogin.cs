/*
 * Holds a user name and password, with a parameterless constructor and one that sets both values.
 */
namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class UserLogin
    {
        public string UserName { get; set; }
        public string UserPassword { get; set; }

        public UserLogin()
        {
            
        }

        public UserLogin(string username, string userpassword)
        {
            UserName = username;
            UserPassword = userpassword;
        }
    }
}
