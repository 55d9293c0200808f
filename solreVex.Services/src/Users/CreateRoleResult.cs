/*
 * Outcomes of creating a role, including the role already existing.
 */
namespace solreVex.Services.Users
{
    public enum CreateRoleResult
    {
        Fail,
        Success,
        RoleExists
    }
}
