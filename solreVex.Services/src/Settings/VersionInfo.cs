/*
 * Pairs a database version with an application version and reports their ordering and whether they
 * match; the implicit bool conversion returns the match.
 */
namespace solreVex.Services.Settings;

public class VersionInfo()
{
	public Version DatabaseVersion { get; set; } = new Version();
	public Version ApplicationVersion { get; set; } = new Version();

	public int VersionDifference ()
	{
		// Negative when the database version is older than the application version, zero when
		// equal, positive when newer.
		return DatabaseVersion.CompareTo(ApplicationVersion);
	}

	public bool IsSameVersion ()
	{
		// Versions with Major 0 never match, so two default 0.0 versions count as different.
		return DatabaseVersion.Equals(ApplicationVersion) && DatabaseVersion.Major > 0;
	}

	public static implicit operator bool (VersionInfo info)
	{
		return info.IsSameVersion();
	}
}
