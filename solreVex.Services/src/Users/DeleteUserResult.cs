/*
 * Outcomes of deleting a user, including logged-in or missing users.
 */
namespace solreVex.Services.Users
{
    public enum DeleteUserResult
    {
        Fail,
        Success,
        UserIsLoggedIn,
        UserDoesNotExists
    }
}
