/*
 * Ensures the Admin and User roles exist and resets their claims: Admin gets every claim from
 * GetAllClaims, User gets only Printing. Existing roles are updated in place, missing ones are
 * added, and one save commits both.
 */
using solreVex.Data.System;
using solreVex.Shared.Entities;

namespace solreVex.Services.Users;

public static class RoleManager
{
	public static async ValueTask SeedRoles (CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			var adminRole = (await ctx.GetUserRoleAsync("Admin", ct)).Value;
			if(adminRole is not null)
				adminRole.Claims = GetAllClaims();
			else {
				adminRole = new UserRole {
					Name = "Admin",
					Claims = GetAllClaims()
				};
				ctx.Add(adminRole);
			}

			var userRole = (await ctx.GetUserRoleAsync("User", ct)).Value;
			if(userRole is not null)
				userRole.Claims = new[] {
					"Printing"
				};
			else {
				userRole = new UserRole {
					Name = "User",
					Claims = new[] {
						"Printing"
					}
				};
				ctx.Add(userRole);
			}

			await ctx.SaveChangesAsync(ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}

	/// <summary>
	/// This is the Admin claim list, so a claim added here reaches Admin on the next SeedRoles run.
	/// </summary>
	public static string[] GetAllClaims()
	{
		return new[] {
			"Settings",
			"Printing"
		};
	}
}
