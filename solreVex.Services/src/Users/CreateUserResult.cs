/*
 * Outcomes of creating a user, including duplicate user and invalid input.
 */
namespace solreVex.Services.Users
{
    public enum CreateUserResult
    {
        Fail,
        Success,
        UsersExists,
        InvalidRoleName,
        InvalidPassword
    }
}
