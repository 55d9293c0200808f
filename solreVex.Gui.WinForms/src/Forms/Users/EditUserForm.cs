/*
 * Edits one user: the name is shown read-only, a role is picked from the roles loaded from the
 * system database, and a new password can be set. Loading and saving both run through
 * SafeInvokeAsync with the token of one shared source. Saving writes any problem into lb_Error and
 * keeps the dialog open. It closes with OK only when nothing changed or the save succeeded.
 */
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;
using solreVex.Data.System;
using solreVex.Services.Users;

namespace solreVex.Gui.WinForms.Forms.Users;

internal partial class EditUserForm : Form
{
    private readonly UserManager _userManager;
    private readonly User _user;

    /// <summary>
    /// Cancelled when the form is disposed, so a load or save still running gets a cancelled token.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();

    public EditUserForm(User user)
    {
        _userManager = new UserManager();
        InitializeComponent();
        _user = user;

        if (!DesignMode)
        {
            Disposed += (_, _) => _cts.Cancel();
        }
    }

    private void btn_Save_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(SaveUserAsync, _cts.Token);
    }

    private async ValueTask SaveUserAsync(CancellationToken ct)
    {
        lb_Error.Text = string.Empty;

        // Prüfung auf evtl. manuell angegebenes Paswort (2 Felder - wird nicht gefordert)
        if (!string.IsNullOrEmpty(tb_Password1.Text) || !string.IsNullOrEmpty(tb_Password2.Text))
        {
            if (string.CompareOrdinal(tb_Password1.Text, tb_Password2.Text) != 0)
            {
                lb_Error.Text = "Die Passwörter stimmen nicht überein.";
                return;
            }
        }

        EntityViewModel roleViewModel;
        int roleId;
        if (cb_Roles.SelectedItem is EntityViewModel vm)
        {
            roleViewModel = vm;
        }
        else
        {
            lb_Error.Text = "Bitte wählen Sie eine gültige Benutzerrolle aus.";
            return;
        }

        roleId = roleViewModel.Id;

        // Prüfung, ob geänderte Daten gespeichert werden müssen
        if (_user.RoleId == roleId)
        {
            if (string.IsNullOrEmpty(tb_Password1.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
        }

        // This changes the User instance the caller passed in before the save runs, so it keeps
        // the new role even when the save fails.
        _user.RoleId = roleId;
        EditUserResult result = default;

        // Speichern
        try
        {
            result = await _userManager.EditUserAsync(_user, tb_Password1.Text, ct);
        }
        catch (Exception ex)
        {
            lb_Error.Text = ex.Message;
        }
        // After an exception, result is still the enum default. The exception message stays shown
        // only if ShowErrorMessage maps that default to its fallback arm.
        ShowErrorMessage(result);

        // Entscheidung über Fortsetzung der Eingabe/Schließen
        if (result != EditUserResult.Success)
        {
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    private void btn_Abort_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void ShowErrorMessage(EditUserResult result)
    {
        lb_Error.Text = result switch
        {
            EditUserResult.Fail => "Der Benutzer konnte nicht aktualisiert werden.",
            EditUserResult.NewUsernameIsUsed => "Ein Benutzer mit diesem Namen existiert bereits.",
            EditUserResult.InvalidRoleName => "Die ausgewählte Benutzerrolle existiert nicht.",
            EditUserResult.InvalidPassword => "Das gewählte Passwort entspricht nicht der Richtlinie.",
            EditUserResult.UserNotFound => "Der Benutzer wurde nicht gefunden.",
            EditUserResult.Success => string.Empty,
            _ => lb_Error.Text
        };
    }

    private void EditUserForm_Load(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(FormLoadAsync, _cts.Token);
    }

    private async ValueTask FormLoadAsync(CancellationToken ct)
    {
        tb_User.Text = _user.Name;

        var ctx = SystemDbContextFactory.Build();
        try
        {
            var vmList = await ctx.GetEntityViewModelListAsync<UserRole>(ct);
            // The member names are set before DataSource so binding shows names, and SelectedValue
            // is set last so it can match a loaded Id.
            cb_Roles.DisplayMember = "Name";
            cb_Roles.ValueMember = "Id";
            cb_Roles.DataSource = vmList;
            cb_Roles.SelectedValue = _user.RoleId;
        }
        finally
        {
            if (ctx != null)
            {
                await ctx.DisposeAsync();
            }
        }
    }
}
