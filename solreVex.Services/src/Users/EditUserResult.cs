/*
 * Outcomes of editing a user, covering lookup, validation and name conflicts.
 */
namespace solreVex.Services.Users
{
    public enum EditUserResult
    {
        Fail,
        Success,
        UserNotFound,
        InvalidRoleName,
        InvalidPassword,
        NewUsernameIsUsed,
        NoInfoGiven
    }
}
