/*
 * Declares CheckPassword and CreateUser calls, with CreateUser's role defaulting to "Admin".
 */
namespace solreVex.Services;

public class UserManager
{
    public void CheckPassword(string password)
    {
    }

    public void CreateUser(string userName, string password, string role = "Admin")
    {
    }
}
