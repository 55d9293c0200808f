/*
 * Manages user accounts, roles and a process-wide login state. CheckPasswordAsync hashes the
 * password the same way CreateUserAsync and EditUserAsync store it. On a match it fills the static
 * LoggedInAs and CurrentClaims, which IsLoggedIn and HasUserClaim read. Each database method
 * builds its own context and disposes it in a finally block, and save exceptions are logged and
 * returned as Fail.
 */
using solreVex.Data.System;
using solreVex.Services.Settings;
using solreVex.Shared.Entities;
using Serilog;
using System.Security.Cryptography;
using System.Text;

namespace solreVex.Services.Users;

public class UserManager
{
	private readonly ILogger _logger;

	public UserManager ()
	{
		_logger = Log.ForContext<UserManager>();
	}

	/// <summary>
	/// Static, so every UserManager instance shares one login; only CheckPasswordAsync sets or
	/// clears it.
	/// </summary>
	public static string? LoggedInAs { get; private set; }

	/// <summary>
	/// Claims of the logged-in user's role; empty after a failed check or when the role lookup
	/// returns null.
	/// </summary>
	public static string[] CurrentClaims { get; private set; } = [];

	public async ValueTask<bool> CheckPasswordAsync (string userName, string password, CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			var result = await ctx.GetUserAsync(userName, ct);
			var user = result.Value;
			if(user is null)
				return false;

			var hashPassword = await HashPasswordAsync(password, ct);

			// Both sides are base64 hashes built from the current seed, so a hash stored under a
			// different seed never matches.
			var isMatched = string.Compare(hashPassword, user.PasswordHash, StringComparison.InvariantCulture) == 0;

			if(isMatched) {
				LoggedInAs = userName;
				CurrentClaims = (await ctx.GetUserRoleClaimsAsync(user.RoleId, ct)).Value ?? [];
			} else {
				// A failed check also logs out any earlier user.
				LoggedInAs = null;
				CurrentClaims = [];
			}
			return isMatched;
		} finally {
			await ctx.DisposeAsync();
		}
	}


	public async ValueTask<CreateUserResult> CreateUserAsync (string userName, string password, string roleName,
		CancellationToken ct)
	{
		// password is empty
		if(string.IsNullOrEmpty(password)) {
			_logger.Error("Password is empty");
			return CreateUserResult.InvalidPassword;
		}

		var ctx = SystemDbContextFactory.Build();
		try {
			// user already exists
			var result = await ctx.GetUserAsync(userName, ct);
			if(result.Value is not null) {
				_logger.Error("User already exists.");
				return CreateUserResult.UsersExists;
			}

			// Get role
			var roleResult = await ctx.GetUserRoleAsync(roleName, ct);
			var userRole = roleResult.Value;
			if(userRole is null) {
				_logger.Error("Invalid user role name.");
				return CreateUserResult.InvalidRoleName;
			}

			// create hash of the users password
			var hashPassword = await HashPasswordAsync(password, ct);

			var user = new User {
				Name = userName,
				PasswordHash = hashPassword,
				RoleId = userRole.Id
			};
			ctx.Add(user);

			try {
				// A row count of zero or an exception from the save falls through to Fail.
				var rows = (await ctx.SaveEntityAsync(user, ct)).Value;
				if(rows > 0) {
					_logger.Information("User created.");
					return CreateUserResult.Success;
				}

				_logger.Warning("User creation failed.");
			} catch(Exception e) {
				_logger.Error(e, "Exception while creating user.");
			}

			return CreateUserResult.Fail;
		} finally {
			await ctx.DisposeAsync();
		}
	}

	private async ValueTask<string> HashPasswordAsync (string password, CancellationToken ct)
	{
		var seed = await SettingsService.GetSeedAsync(ct);
		var saltPassword = seed + password;
		// The seed and password are joined, encoded as UTF-16, hashed with SHA-256 and base64
		// encoded. For example, seed "ab" and password "pw" hash "abpw" into 32 bytes, giving a
		// 44-character string.
		var data = Convert.ToBase64String(SHA256.HashData(Encoding.Unicode.GetBytes(saltPassword)));

		return data;
	}


	public static bool IsLoggedIn ()
	{
		// Unlike HasUserClaim, an empty name also counts as logged out here.
		return !string.IsNullOrEmpty(LoggedInAs);
	}


	/// <summary>
	/// With nobody logged in every claim is granted, so a claim check alone does not require a
	/// login.
	/// </summary>
	public static bool HasUserClaim (string claim)
	{
		// if no user is logged in, return true
		if(LoggedInAs is null)
			return true;

		// check if the user has the requested claim
		return CurrentClaims.Contains(claim);
	}


	/// <summary>
	/// Claims are stored as given, without checking them against GetAllClaims; only a name clash is
	/// rejected before saving.
	/// </summary>
	public async ValueTask<CreateRoleResult> CreateUserRole (string name, string[] claims, CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			// role already exists
			var result = await ctx.GetUserRoleAsync(name, ct);
			if(result.Value is not null) {
				_logger.Error("Role already exists.");
				return CreateRoleResult.RoleExists;
			}

			var role = new UserRole {
				Name = name,
				Claims = claims
			};
			ctx.Add(role);

			try {
				var rows = (await ctx.SaveEntityAsync(role, ct)).Value;
				if(rows > 0) {
					_logger.Information("Role created.");
					return CreateRoleResult.Success;
				}

				_logger.Warning("Role creation failed.");
			} catch(Exception e) {
				_logger.Error(e, "Exception while creating role.");
			}

			return CreateRoleResult.Fail;
		} finally {
			await ctx.DisposeAsync();
		}
	}


	public async ValueTask<DeleteUserResult> DeleteUserAsync (string userName, CancellationToken ct)
	{
		if(string.IsNullOrEmpty(userName))
			return DeleteUserResult.UserDoesNotExists;

		var ctx = SystemDbContextFactory.Build();
		try {
			var id = await ctx.GetEntityIdAsync<User>(userName, ct);

			// An id below 1 is treated as no user with that name.
			if(id < 1)
				return DeleteUserResult.UserDoesNotExists;

			// A new User carrying only the looked-up Id is removed, so the row is identified by
			// key without loading the stored entity.
			ctx.Remove(new User {
				Id = id
			});
			try {
				var rows = await ctx.SaveChangesAsync(ct);
				if(rows > 0) {
					_logger.Information("User '{username}' was deleted, {n} rows affected.", userName, rows);
					return DeleteUserResult.Success;
				}
				_logger.Warning("No rows where affected in the database after delteing the user '{username}'.", userName);
				return DeleteUserResult.Fail;
			} catch(Exception e) {
				_logger.Error(e, "Exception while deleting user '{username}'.", userName);
			}

			return DeleteUserResult.Fail;
		} finally {
			await ctx.DisposeAsync();
		}
	}


	public async ValueTask<EditUserResult> EditUserAsync (User data, string newPassword, CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			var user = await ctx.FindAsync<User>([data.Id], ct);
			if(user is null)
				return EditUserResult.UserNotFound;

			// Name and role change on the tracked entity before the name check, and an early
			// return disposes the context without saving them.
			user.Name = data.Name;
			user.RoleId = data.RoleId;

			var dbId = await ctx.GetEntityIdAsync<User>(data.Name, ct);
			// A hit on the user's own Id means the name is unchanged; only another user's Id
			// blocks it.
			if(dbId > 0 && dbId != data.Id)
				return EditUserResult.NewUsernameIsUsed;

			// A blank or whitespace password keeps the existing hash.
			if(!string.IsNullOrWhiteSpace(newPassword)) {
				// create hash of the users password
				var hashPassword = await HashPasswordAsync(newPassword, ct);
				user.PasswordHash = hashPassword;
			}

			try {
				var rows = await ctx.SaveChangesAsync(ct);
				if(rows > 0) {
					_logger.Information("User '{username}' was updated, {n} rows affected.", user.Name, rows);
					return EditUserResult.Success;
				}
				_logger.Warning("No rows where affected in the database after editing the user '{username}'.", user.Name);
				return EditUserResult.Fail;
			} catch(Exception e) {
				_logger.Error(e, "Exception while editing user '{username}'.", user.Name);
			}

			return EditUserResult.Fail;
		} finally {
			await ctx.DisposeAsync();
		}
	}
}
