/*
 * Declares role-creation and claim-assignment methods whose calls have no effect.
 */
using solreVex.Shared.Enum;
using solreVex.Shared.Models;

namespace solreVex.Services;

public class RoleManager
{
    public void CreateRole(string name)
    {
    }

    public void AddClaimToRole(string roleName, RoleClaim claim)
    {
    }
}
