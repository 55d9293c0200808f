/*
 * Lists users in a read-only grid bound to view models read from the system database, and lets
 * them be created, edited or deleted. LoadDataAsync binds the grid when the form loads. It runs
 * again after a successful create, after an edit dialog closed with OK, and after every confirmed
 * delete attempt, whether it succeeded or not. It then sets the Edit and Delete buttons from the
 * selection. Each button handler hands its async work to SafeInvokeAsync with a token that is
 * cancelled when the form is disposed. Edit and delete act on the selected row and do nothing
 * without one.
 */
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Users;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.Users;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;

namespace solreVex.Gui.WinForms.Forms;

/// <summary>
/// The user list: create and delete through UserManager, edit (role, password) in EditUserForm.
/// Every change reloads the list from the system database.
/// </summary>
internal partial class UserManagementForm : Form
{
    /// <summary>
    /// One instance serves create and delete for the dialog's whole life.
    /// </summary>
    private readonly UserManager _userManager = new();
    private readonly CancellationTokenSource _cts = new();

    public UserManagementForm()
    {
        InitializeComponent();

        dgv_Users.ApplyStyle();

        if (!DesignMode)
        {
            Disposed += (_, _) => _cts.Cancel();
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        this.SafeInvokeAsync(LoadDataAsync, _cts.Token);
    }

    private async ValueTask LoadDataAsync(CancellationToken ct)
    {
        var ctx = SystemDbContextFactory.Build();
        try
        {
            // Rebinding replaces all rows, so the selection may move. UpdateButtons at the end
            // reads the new one.
            dgv_Users.DataSource = await ctx.GetUserViewModelListAsync(ct);

            // The roles are loaded once; they don't change while the dialog is open.
            if (cb_Roles.DataSource == null)
            {
                cb_Roles.DisplayMember = nameof(EntityViewModel.Name);
                cb_Roles.ValueMember = nameof(EntityViewModel.Id);
                cb_Roles.DataSource = await ctx.GetEntityViewModelListAsync<UserRole>(ct);
            }
        }
        finally
        {
            // The context is released even when a query fails or is cancelled. In those cases
            // UpdateButtons below is skipped.
            await ctx.DisposeAsync();
        }

        UpdateButtons();
    }

    /// <summary>
    /// MultiSelect is off and whole rows are selected, so at most one row counts. The method
    /// returns null when nothing is selected or the row is not bound to a UserViewModel.
    /// </summary>
    private UserViewModel? GetSelectedUser() =>
        dgv_Users.SelectedRows.Count > 0 ? dgv_Users.SelectedRows[0].DataBoundItem as UserViewModel : null;

    private void UpdateButtons()
    {
        btn_Edit.Enabled = GetSelectedUser() != null;
        btn_Delete.Enabled = GetSelectedUser() != null;
    }

    private void btn_Create_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(CreateUserAsync, _cts.Token);
    }

    private async ValueTask CreateUserAsync(CancellationToken ct)
    {
        // The role is passed by its displayed name (cb_Roles.Text), not by the Id set as
        // ValueMember.
        var result = await _userManager.CreateUserAsync(tb_UserName.Text, tb_Password.Text, cb_Roles.Text, ct);

        // Success clears the label. Any result not listed here gets the generic message.
        lb_Error.Text = result switch
        {
            CreateUserResult.Success => string.Empty,
            CreateUserResult.UsersExists => "Ein Benutzer mit diesem Namen existiert bereits.",
            CreateUserResult.InvalidRoleName => "Die ausgewählte Benutzerrolle existiert nicht.",
            CreateUserResult.InvalidPassword => "Bitte geben Sie ein Passwort an.",
            _ => "Der Benutzer konnte nicht angelegt werden."
        };
        // On failure the inputs stay filled so they can be corrected.
        if (result != CreateUserResult.Success)
            return;

        // Only name and password are cleared; the chosen role stays. LoadDataAsync does not rebind
        // the roles, because their DataSource is already set.
        tb_UserName.Clear();
        tb_Password.Clear();
        await LoadDataAsync(ct);
    }

    private void btn_Edit_Click(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(EditUserAsync, _cts.Token);
    }

    private async ValueTask EditUserAsync(CancellationToken ct)
    {
        var selected = GetSelectedUser();
        if (selected == null)
            return;

        // The dialog gets a new User built from the row's Id, name and role id, not the grid's
        // view model. The list reloads only when the dialog returns OK.
        using var dialog = new EditUserForm(new User { Id = selected.Id, Name = selected.UserName, RoleId = selected.RoleId });
        if (await dialog.ShowDialogAsync(this) == DialogResult.OK)
            await LoadDataAsync(ct);
    }

    private void btn_Delete_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(DeleteUserAsync, _cts.Token);
    }

    private async ValueTask DeleteUserAsync(CancellationToken ct)
    {
        var selected = GetSelectedUser();
        if (selected == null)
            return;

        // Anything but Yes leaves the user untouched.
        if (MessageBox.Show(
                this,
                $"Soll der Benutzer '{selected.UserName}' wirklich gelöscht werden?",
                "Benutzer löschen?",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // The user is deleted by name. The list reloads even when this fails.
        var result = await _userManager.DeleteUserAsync(selected.UserName, ct);
        lb_Error.Text = result == DeleteUserResult.Success ? string.Empty : "Der Benutzer konnte nicht gelöscht werden.";

        await LoadDataAsync(ct);
    }

    private void dgv_Users_SelectionChanged(object sender, EventArgs e)
    {
        // Keeps Edit and Delete enabled only while a user row is selected.
        UpdateButtons();
    }
}
