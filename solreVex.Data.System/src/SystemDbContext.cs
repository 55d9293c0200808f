/*
 * Loads and saves data connections, data sources, encode definitions, external functions and
 * hardware definitions through EF Core. Connection strings are stored encrypted with the database
 * seed from GetDatabaseSeedAsync. Loading decrypts them into the entity, then marks the property
 * unmodified so a later SaveChanges on the same context does not write the plain text back. Data
 * source filters are kept both as text and as a parsed condition: saving serialises the condition
 * into text, and loading parses the text back. Hardware lookups match host and name patterns in
 * memory with PatternUtils.IsOverlap after the rows are fetched.
 */
using solreVex.Data.System.Utils;
using solreVex.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Serilog;
namespace solreVex.Data.System;
public abstract partial class SystemDbContext : DbContext
{
	private static string _seed;
	private readonly ILogger _logger;
	public async Task<Result<DataConnection>> GetDataConnectionAsync(int id, CancellationToken ct)
	{
		Result<DataConnection> result = await this.GetEntityAsync<DataConnection>(id, ct);
		// A missing entity is returned as is, without decryption.
		if (!result.HasValue)
		{
			return result;
		}
		await DecryptConnectionStringAsync(result.Value, ct);
		return result;
	}
	public async Task<Result<DataConnection>> GetDataConnectionAsync(string name, CancellationToken ct)
	{
		Result<DataConnection> result = await this.GetEntityAsync<DataConnection>(name, ct);
		if (!result.HasValue)
		{
			return result;
		}
		await DecryptConnectionStringAsync(result.Value, ct);
		return result;
	}
	public async Task<DataConnection[]> GetDataConnectionsListAsync(CancellationToken ct)
	{
		// Each connection is decrypted separately, and every DecryptConnectionStringAsync call
		// fetches the seed again.
		DataConnection[] list = await DataConnections.Include((DataConnection p) => p.DataSources).ToArrayAsync(ct);
		foreach (DataConnection connection in list)
		{
			await DecryptConnectionStringAsync(connection, ct);
		}
		return list;
	}
	public async Task<Result<int>> SaveDataConnectionAsync(DataConnection value, CancellationToken ct)
	{
		// The name must be unique only for new entities (Id 0). A clash throws
		// InvalidOperationException rather than returning an error result, unlike
		// SaveDataSourceAsync.
		if (value.Id == 0 && await DataConnections.AnyAsync((DataConnection p) => p.Name == value.Name, ct))
		{
			_logger.Error("DataConnection with name '{name}' already exists.", value.Name);
			throw new InvalidOperationException("DataConnection with name '" + value.Name + "' already exists.");
		}
		// Encryption happens on the tracked entity just before SaveChangesAsync; after the call
		// the caller's instance holds the plain text it passed in again.
		string dbSeed = await GetDatabaseSeedAsync(ct);
		string plainText = value.ConnectionString;
		value.ConnectionString = EncryptionService.Encrypt(plainText, dbSeed);
		// The method never adds or attaches value, so it is written only if this context already
		// tracks it; SaveChangesAsync also saves every other pending change in the context.
		int affectedRows = await SaveChangesAsync(ct);
		value.ConnectionString = plainText;
		// With the plain text restored, this makes it the tracked original value, so a second save
		// without edits does not store the plain text.
		KeepPlainConnectionStringUnmodified(value);
		// Zero affected rows gives a warning result with value 0, not an error.
		if (affectedRows == 0)
		{
			_logger.Warning("No changes were made to the Database, while trying to save DataConnection with name '{name}'.", value.Name);
			return Result.Warning("No changes were made to the Database, while trying to save DataConnection with name '" + value.Name + "'.", 0);
		}
		_logger.Debug("Successfully saved DataConnection with name '{name}', {rows} rows affected in Database.", value.Name, affectedRows);
		return Result.Ok($"Successfully saved DataConnection with name '{value.Name}', {affectedRows} rows affected in Database.", affectedRows);
	}
	private async ValueTask DecryptConnectionStringAsync(DataConnection connection, CancellationToken ct)
	{
		string dbSeedAsync = await GetDatabaseSeedAsync(ct);
		// When ConnectionStringUtils.Parse returns a positive count, the stored value is encrypted
		// and written straight to the row with ExecuteUpdateAsync. The method then returns without
		// decrypting, so the entity in memory keeps the text it had.
		if (ConnectionStringUtils.Parse(connection.ConnectionString) > 0)
		{
			string scNew = EncryptionService.Encrypt(connection.ConnectionString, dbSeedAsync);
			// ExecuteUpdateAsync runs outside change tracking, so the tracked entity and its
			// original values are not updated by it.
			await DataConnections.Where((DataConnection p) => p.Id == connection.Id).ExecuteUpdateAsync(delegate(UpdateSettersBuilder<DataConnection> p)
			{
				p.SetProperty((DataConnection a) => a.ConnectionString, scNew);
			}, ct);
			return;
		}
		try
		{
			connection.ConnectionString = EncryptionService.Decrypt(connection.ConnectionString, dbSeedAsync);
		}
		catch (Exception ex)
		{
			// A failed decryption leaves an empty string, so callers still get a value and must
			// treat an empty connection string as unusable.
			connection.ConnectionString = "";
			_logger.Error(ex, "{name} while decrypting connection string.", ex.GetType().Name);
		}
		// This also runs after a failure, so the empty string is not saved over the encrypted
		// value either.
		KeepPlainConnectionStringUnmodified(connection);
	}
	// The plain text on a tracked connection counts as the stored value, so a later save of the
	// same context does not write it over the encrypted one.
	private void KeepPlainConnectionStringUnmodified(DataConnection connection)
	{
		// Only tracked entries have original values to adjust; detached entities are left alone.
		if (Entry(connection).State != EntityState.Detached)
		{
			Entry(connection).Property((DataConnection a) => a.ConnectionString).OriginalValue = connection.ConnectionString;
			Entry(connection).Property((DataConnection a) => a.ConnectionString).IsModified = false;
		}
	}
	public async Task<Result<DataSource>> GetDataSourceAsync(int id, CancellationToken ct)
	{
		// Columns and the connection are loaded together, so the connection can be decrypted right
		// away.
		DataSource value = await DataSources.Include((DataSource p) => p.Columns).Include((DataSource p) => p.DataConnection)
			.FirstOrDefaultAsync((DataSource x) => x.Id == id, ct);
		if (value == null)
		{
			_logger.Error("Could not find DataSource with Id {id}.", id);
			return Result.Error($"Could not find DataSource with Id {id}", (DataSource)null);
		}
		_logger.Debug("DataSource with name '{name}' was loaded from database.", value.Name);
		await DecryptConnectionStringAsync(value.DataConnection, ct);
		// A filter that fails to parse does not stop the load: the entity still comes back, with
		// FilterCondition null, and is passed to r.ToValueResult.
		Result r = ParseFilterCondition(value);
		if (!r.IsSuccess)
		{
			return r.ToValueResult(value);
		}
		return Result.Ok("Successfully retrieved entity DataSource with name '" + value.Name + "'.", value);
	}
	public async Task<Result<DataSource>> GetDataSourceAsync(string name, CancellationToken ct)
	{
		// The existence check comes first, so FirstAsync below is only reached for a name that was
		// found.
		if (!(await DataSources.AnyAsync((DataSource x) => x.Name == name, ct)))
		{
			_logger.Error("Could not find DataSource with name '{name}'.", name);
			return Result.Error("Could not find DataSource with name '" + name + "'", (DataSource)null);
		}
		DataSource value = await DataSources.Include((DataSource p) => p.Columns).Include((DataSource p) => p.DataConnection)
			.FirstAsync((DataSource x) => x.Name == name, ct);
		_logger.Debug("DataSource with name '{name}' was loaded from database.", name);
		await DecryptConnectionStringAsync(value.DataConnection, ct);
		Result r = ParseFilterCondition(value);
		if (!r.IsSuccess)
		{
			return r.ToValueResult(value);
		}
		return Result.Ok<DataSource>("Successfully retrieved entity DataSource with name '" + name + "'.", value);
	}
	private Result ParseFilterCondition(DataSource dataSource)
	{
		try
		{
			// Blank text leaves FilterCondition as it was loaded; only non-blank text is parsed.
			if (!string.IsNullOrWhiteSpace(dataSource.FilterConditionText))
			{
				dataSource.FilterCondition = dataSource.FilterConditionText.FromString();
			}
		}
		catch (Exception ex)
		{
			dataSource.FilterCondition = null;
			_logger.Warning("Could not parse filter condition for DataSource {name}: {msg}", dataSource.Name, ex.Message);
			return Result.Warning("Could not parse filter condition for DataSource '" + dataSource.Name + "': " + ex.Message);
		}
		return Result.Ok("Successfully parsed filter condition for DataSource '" + dataSource.Name + "'.");
	}
	public async Task<string[]> ListDataSourceNamesAsync(CancellationToken ct)
	{
		return await DataSources.Select((DataSource p) => p.Name).ToArrayAsync(ct);
	}
	public async Task<DataSource[]> ListDataSourcesAsync(CancellationToken ct)
	{
		// This untracked projection fills only Id, Name, DataConnectionId and Columns, so the
		// results suit listing but lack the connection, the table and the filter.
		return await DataSources.AsNoTracking().Select((DataSource p) => new DataSource
		{
			Id = p.Id,
			Name = p.Name,
			DataConnectionId = p.DataConnectionId,
			Columns = p.Columns
		}).ToArrayAsync(ct);
	}
	public async Task<Result<int>> SaveDataSourceAsync(DataSource value, CancellationToken ct)
	{
		// A data source needs either a foreign key or a connection object.
		if (value.DataConnectionId == 0 && value.DataConnection == null)
		{
			_logger.Error("DataSource with name '{name}' has no Connection assigned.", value.Name);
			return Result.Error("DataSource '" + value.Name + "' has no Connection assigned.", 0);
		}
		if (value.Id == 0 && await DataSources.AnyAsync((DataSource p) => p.Name == value.Name, ct))
		{
			_logger.Error("DataSource with name '{name}' already exists.", value.Name);
			return Result.Error("DataSource with name '" + value.Name + "' already exists.", 0);
		}
		// Exactly one column must be the primary key; for example, zero or two key columns both
		// fail here.
		if (value.Columns.Count((ColumnDefinition p) => p.IsPrimaryKey) != 1)
		{
			_logger.Error("DataSource with name '{name}' has no or more than one primary key defined.", value.Name);
			return Result.Error("DataSource with name '" + value.Name + "' has no or more than one primary key defined.", 0);
		}
		// Copies the id from the navigation when only the object was set.
		if (value.DataConnectionId == 0)
		{
			value.DataConnectionId = value.DataConnection.Id;
		}
		// A table (schema plus name) may back only one data source per connection. The p.Id !=
		// value.Id term keeps an update from clashing with its own row.
		if (await DataSources.AnyAsync((DataSource p) => p.Id != value.Id && p.DataConnectionId == value.DataConnectionId && p.TableName == value.TableName && p.TableSchema == value.TableSchema, ct))
		{
			_logger.Error("DataSource for the Table '{0}.{1}' already exists.", value.TableSchema, value.TableName);
			return Result.Error($"DataSource for the Table '{value.TableSchema}.{value.TableName}' already exists.", 0);
		}
		// Any data source on a Csv connection is forced to read-only. The loaded connection is
		// used when present, otherwise the provider is queried. A true IsReadOnly is never cleared
		// here.
		value.IsReadOnly = value.IsReadOnly || ((value.DataConnection == null) ? (await DataConnections.AnyAsync((DataConnection c) => c.Id == value.DataConnectionId && c.Provider == DataProvider.Csv, ct)) : (value.DataConnection.Provider == DataProvider.Csv));
		// The stored text is always in composite form: a non-empty composite is serialised as is,
		// and a lone SimpleCondition is first wrapped in CompositeCondition.And. A null or empty
		// composite clears both the condition and the text.
		if (value.FilterCondition is CompositeCondition cex && !cex.IsEmpty())
		{
			value.FilterConditionText = value.FilterCondition.ToString();
		}
		else if (value.FilterCondition is SimpleCondition p2)
		{
			value.FilterConditionText = CompositeCondition.And(p2).ToString();
		}
		else
		{
			value.FilterCondition = null;
			value.FilterConditionText = null;
		}
		int affectedRows = await SaveChangesAsync(ct);
		if (affectedRows == 0)
		{
			_logger.Warning("No changes were made to the Database, while trying to save DataSource with name '{name}'.", value.Name);
			return Result.Warning("No changes were made to the Database, while trying to save DataSource with name '" + value.Name + "'.", 0);
		}
		_logger.Debug("Successfully saved DataSource with name '{name}', {rows} rows affected in Database.", value.Name, affectedRows);
		// A successful save returns an empty message with the affected row count.
		return Result.Ok("", affectedRows);
	}
	public async Task<Result<string>> GetEncodeDefinitionTextAsync(int encodeDefinitionId, CancellationToken ct)
	{
		// Only the Definition column is read. A missing row, or a null Definition, gives an error
		// result.
		string value = await EncodeDefinitions.Where((EncodeDefinition p) => p.Id == encodeDefinitionId).Select((EncodeDefinition p) => p.Definition)
			.FirstOrDefaultAsync(ct);
		if (value == null)
		{
			_logger.Error("Could not find an EncodeDefinition with the Id {id}", encodeDefinitionId);
			return Result.Error($"Could not find an EncodeDefinition with the Id {encodeDefinitionId}", (string)null);
		}
		return Result.Ok($"Successfully fetched EncodeDefinition text for Definition with id {encodeDefinitionId}.", value);
	}
	public async Task<int[]> GetEncodeDefinitionIdsAsync(int printLayoutId, CancellationToken ct)
	{
		// Reads the link rows for the layout; a layout with no links gives an empty array.
		return await (from p in PrintLayoutEncodes
			where p.PrintLayoutId == printLayoutId
			select p.EncodeDefinitionId).ToArrayAsync(ct);
	}
	public async Task<Result<ExternalFunction>> GetExternalFunctionAsync(int id, CancellationToken ct)
	{
		// External functions have no encrypted fields, so the generic lookup is returned directly.
		return await this.GetEntityAsync<ExternalFunction>(id, ct);
	}
	public async Task<Result<ExternalFunction>> GetExternalFunctionAsync(string name, CancellationToken ct)
	{
		return await this.GetEntityAsync<ExternalFunction>(name, ct);
	}
	public async Task<Dictionary<int, string>> GetExternalFunctionListAsync(CancellationToken ct)
	{
		// Maps each function's Id to its Name.
		return await ExternalFunctions.ToDictionaryAsync((ExternalFunction p) => p.Id, (ExternalFunction p) => p.Name, ct);
	}
	public async Task<Result<string[]>> GetKnownHostsAsync(CancellationToken ct)
	{
		// Hardware machines here include deactivated definitions. The descending orderby has no
		// effect, because the sets are merged and sorted ascending at the end.
		HashSet<string> hashSetDevice = await (from p in HardwareDefinitions.AsNoTracking()
			orderby p.Name descending
			select p.Machine).ToHashSetAsync(ct);
		HashSet<string> range = await (from p in ServiceWorkers.AsNoTracking()
			orderby p.Name descending
			select p.Name).ToHashSetAsync(ct);
		hashSetDevice.UnionWith(range);
		// The local machine name is always in the list, even with empty tables.
		hashSetDevice.Add(Environment.MachineName);
		string[] data = hashSetDevice.Order().ToArray();
		// The count reported is taken after duplicates are merged.
		return Result.Ok($"Successfully loaded {hashSetDevice.Count} Hostnames from the Database.", data);
	}
	public async Task<Result<string[]>> GetHardwareListForHostAsync(string host, CancellationToken ct)
	{
		// Only active definitions are fetched. The pattern match runs in memory after ToListAsync,
		// and the names come back in descending order.
		string[] data = (from p in await HardwareDefinitions.Where((HardwareDefinition p) => !p.IsDeactivated).Select((HardwareDefinition p) => new HardwareDefinition
			{
				Name = p.Name,
				Machine = p.Machine
			})
			.ToListAsync(ct)
			where PatternUtils.IsOverlap(host, p.Machine)
			orderby p.Name descending
			select p.Name).ToArray();
		return Result.Ok<string[]>("", data);
	}
	public async Task<Result<HardwareDefinition>> GetHardwareDefinitionForHostAsync(string config, string host, CancellationToken ct)
	{
		// Host and config are joined as "host/config" and matched against "machine/name". For
		// example, host PC1 and config Label are compared as "PC1/Label".
		string input = host + "/" + config;
		List<HardwareDefinition> list = (from p in await HardwareDefinitions.Where((HardwareDefinition p) => !p.IsDeactivated).Select((HardwareDefinition p) => new HardwareDefinition
			{
				Id = p.Id,
				Name = p.Name,
				Machine = p.Machine,
				IsDefault = p.IsDefault
			})
			.ToListAsync(ct)
			where PatternUtils.IsOverlap(input, p.Machine + "/" + p.Name)
			orderby p.Name descending
			select p).ToList();
		if (list.Count == 0)
		{
			return Result.Error($"No hardware configuration found for Host = '{host}' with Name = '{config}'.", (HardwareDefinition)null);
		}
		// A single match is used as is. With several matches, the first one flagged IsDefault is
		// taken, which is the one with the highest name because of the descending sort. If none is
		// flagged, the result is an error.
		HardwareDefinition hardwareDefinition = ((list.Count == 1) ? list.First() : list.FirstOrDefault((HardwareDefinition p) => p.IsDefault));
		if (hardwareDefinition == null)
		{
			return Result.Error("No default printer is defined.", hardwareDefinition);
		}
		// The projection held only four fields, so the full definition is loaded again by its id.
		return await GetHardwareDefinitionAsync(hardwareDefinition.Id, ct);
	}
	public async Task<Result<HardwareDefinition>> GetHardwareDefinitionAsync(int id, CancellationToken ct)
	{
		// The loaded entity is tracked and passed to ParseHardwareDefinition, whose result is
		// returned.
		HardwareDefinition e = await HardwareDefinitions.FirstOrDefaultAsync((HardwareDefinition p) => p.Id == id, ct);
		if (e == null)
		{
			return Result.Error($"No entity HardwareSettings found with Id = '{id}'.", (HardwareDefinition)null);
		}
		return ParseHardwareDefinition(e);
	}
}
