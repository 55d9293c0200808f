/*
 * Covers settings initialisation, user management and the licence gate on the fixture's system
 * database. The version test builds a small versioned executable and runs it in a second
 * AppDomain, making that assembly the domain's entry assembly. Settings are initialised there, and
 * the before and after version checks are reported back through domain data. The user test goes
 * through create, password check, rename and delete in sequence, each step depending on the
 * previous one.
 */
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using solreVex.Services.License;
using solreVex.Services.Settings;
using solreVex.Services.Users;
using solreVex.Shared.Entities;
using solreVex.Shared.Settings;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Services;

[Collection(WorkingDirectoryCollection.Name)]
public class SettingsTests : ServicesTestBase
{
    /// <summary>Runs in a domain started by a stand-in program (version 2.1), as the CLI/service/GUI start.</summary>
    private static void InitAndCheckVersion()
    {
        AppSettings.Init(false);
        // Before initialisation the stored database version does not match the entry assembly, so
        // this is expected to be false.
        var before = SettingsService.CheckDbVersionAsync(default).Result.IsSameVersion();
        SettingsService.InitSettingsAsync(default).AsTask().Wait();
        AppDomain.CurrentDomain.SetData("checks", (before, SettingsService.CheckDbVersionAsync(default).Result.IsSameVersion()));
        // The Serilog logger in this domain is closed before the domain is unloaded.
        Serilog.Log.CloseAndFlush();
    }

    [Fact]
    public async Task SettingsInitWritesTheProgramVersionAndOneSeed()
    {
        // The generated assembly holds only an empty Main. Its version, 2.1, is what the settings
        // service sees as the program version.
        var program = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("program") { Version = new Version(2, 1) }, AssemblyBuilderAccess.Save, Dir);
        var type = program.DefineDynamicModule("program", "program.exe").DefineType("Program");
        var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
        main.GetILGenerator().Emit(OpCodes.Ret);
        type.CreateType();
        program.SetEntryPoint(main);
        program.Save("program.exe");
        var domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            // ExecuteAssembly makes program.exe the entry assembly of the new domain before the
            // callback runs in that domain.
            domain.ExecuteAssembly(Path.Combine(Dir, "program.exe"));
            domain.DoCallBack(InitAndCheckVersion);
            Assert.Equal((false, true), ((bool, bool))domain.GetData("checks"));
        }
        finally
        {
            AppDomain.Unload(domain);
        }

        Assert.Equal("2.1.0.0", await SettingsService.ReadValueFromSqlAsync("db", Ct));
        var seed = await SettingsService.GetSeedAsync(Ct);
        Assert.Matches(new Regex("^[0-9a-f]{32}$"), seed);
        // A second initialisation keeps the existing seed instead of generating a new one.
        await SettingsService.InitSettingsAsync(Ct);
        Assert.Equal(seed, await SettingsService.GetSeedAsync(Ct));
    }

    [Fact]
    public async Task UsersAreCreatedCheckedRenamedAndDeletedWithSeededRoles()
    {
        await SettingsService.InitSettingsAsync(Ct);
        await RoleManager.SeedRoles(Ct);
        var users = new UserManager();

        Assert.Equal(CreateUserResult.Success, await users.CreateUserAsync("anna", "secret", "User", Ct));
        // Duplicates are detected by name alone; the different password makes no difference.
        Assert.Equal(CreateUserResult.UsersExists, await users.CreateUserAsync("anna", "other", "User", Ct));
        Assert.Equal(CreateUserResult.InvalidRoleName, await users.CreateUserAsync("ben", "secret", "Guest", Ct));
        Assert.True(await users.CheckPasswordAsync("anna", "secret", Ct));
        // HasUserClaim is static and answers from the state left by the preceding calls: the
        // "User" role grants Printing but not Settings.
        Assert.Equal((true, false), (UserManager.HasUserClaim("Printing"), UserManager.HasUserClaim("Settings")));

        User anna;
        using (var db = Db())
            anna = (await db.GetUserAsync("anna", Ct)).Value;
        var renamed = new User { Id = anna.Id, Name = "anne", RoleId = anna.RoleId };
        // The edit matches by Id, and passing an empty password keeps the old one, so only the
        // name changes.
        Assert.Equal(EditUserResult.Success, await users.EditUserAsync(renamed, "", Ct));
        Assert.False(await users.CheckPasswordAsync("anna", "secret", Ct));
        Assert.False(await users.CheckPasswordAsync("anne", "wrong", Ct));
        Assert.True(await users.CheckPasswordAsync("anne", "secret", Ct));

        Assert.Equal(DeleteUserResult.Success, await users.DeleteUserAsync("anne", Ct));
        // Deleting is not idempotent: the second call reports that the user does not exist.
        Assert.Equal(DeleteUserResult.UserDoesNotExists, await users.DeleteUserAsync("anne", Ct));
        Assert.False(await users.CheckPasswordAsync("anne", "secret", Ct));
    }

    [Fact]
    public async Task LicenceCheckRefusesMissingAndGarbageLicences()
    {
        Assert.Equal(LicenseState.None, await LicenseService.LoadLicenseFromSettingsAsync(Ct));

        // A made-up licence must never come back as Valid, neither when set nor when reloaded, and
        // the encode module stays unavailable.
        Assert.NotEqual(LicenseState.Valid, await LicenseService.SetLicenseAsync("0123456789ABCDEF", new byte[48], Ct));
        Assert.NotEqual(LicenseState.Valid, await LicenseService.LoadLicenseFromSettingsAsync(Ct));
        Assert.False(LicenseService.CheckModule("encode"));
    }
}
