/*
 * License states: none, invalid, valid or expired.
 */
namespace solreVex.Services.License
{
    public enum LicenseState
    {
        None,
        Invalid,
        Valid,
        Expired
    }
}
