/*
 * A user row holding the user's and role's ids and names, with both names starting empty.
 */
namespace solreVex.Shared.ViewModels;

public class UserViewModel
{
    public int Id { get; set; }

    public int RoleId { get; set; }

    public string UserName { get; set; } = "";

    public string RoleName { get; set; } = "";
}
